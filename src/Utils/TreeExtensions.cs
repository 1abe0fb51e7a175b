using System;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Media3D;

namespace SyncScreenV3.Utils
{
    public static class TreeExtensions
    {
        /// <summary>
        /// The first descendant of type T that matches, depth first through the logical tree, which
        /// exists before anything is rendered.
        /// </summary>
        public static T FirstChild<T>(this DependencyObject parent, Func<T, bool> predicate) where T : DependencyObject
        {
            foreach (var child in LogicalTreeHelper.GetChildren(parent).OfType<DependencyObject>())
            {
                if (child is T match && predicate(match))
                    return match;
                var found = child.FirstChild(predicate);
                if (found != null)
                    return found;
            }
            return null;
        }

        /// <summary>
        /// The nearest ancestor of type T, through logical parents where there are, else visual ones:
        /// a popup is the logical parent of its child, not a visual one.
        /// </summary>
        public static T GetAnyParent<T>(this DependencyObject element) where T : DependencyObject
        {
            var current = element;
            while (current != null)
            {
                current = LogicalTreeHelper.GetParent(current)
                    ?? (current is Visual || current is Visual3D ? VisualTreeHelper.GetParent(current) : null);
                if (current is T parent)
                    return parent;
            }
            return null;
        }
    }
}
