/*
 * Describes a rectangular drawing area with its geometry, font, border, colours, text and an
 * enabled flag, each stored through the ViewModelBase GetValue and SetValue accessors. Category,
 * DisplayName and Description attributes label the properties for a property grid, and Editor
 * attributes name custom editor types for font, size and location. Colours are serialized through
 * JsonColorConverter. Message is the only property here kept out of JSON, so the Clone methods of
 * derived types never copy it and their hashes never include it.
 */
using Newtonsoft.Json;
using SyncScreenV3.Entity;
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Media;

namespace SyncScreenV3
{
    [Serializable]
    public class VirtualWindowBlock : ViewModelBase
    {
        [Category("字体")]
        [DisplayName("字体")]
        [Description("选择字体")]
        [Editor("SyncScreenV3.Controls.Editors.FontFamilyPropertyEditor,SyncScreenV3", typeof(Controls.Editors.FontFamilyPropertyEditor))]
        public FontFamily FontFamily
        {
            get => GetValue(() => FontFamily);
            set => SetValue(() => FontFamily, value);
        }

        [Category("字体")]
        [DisplayName("字体大小")]
        [Description("选择字体大小")]
        public int FontSize
        {
            get => GetValue(() => FontSize);
            set => SetValue(() => FontSize, value);
        }



        [Category("基础")]
        [DisplayName("尺寸")]
        [Description("宽度和高度")]
        [Editor("SyncScreenV3.Controls.Editors.SizePropertyEditor,SyncScreenV3", typeof(Controls.Editors.SizePropertyEditor))]
        public Size Size
        {
            get => GetValue(() => Size); set => SetValue(() => Size, value);
        }
        [Category("基础")]
        [DisplayName("位置")]
        [Description("X轴和Y轴的偏移")]
        [Editor("SyncScreenV3.Controls.Editors.PointPropertyEditor,SyncScreenV3", typeof(Controls.Editors.PointPropertyEditor))]
        public Point Location
        {
            get => GetValue(() => Location);
            set => SetValue(() => Location, value);
        }


        [JsonConverter(typeof(JsonColorConverter))]
        public Color BorderColor { get => GetValue(() => BorderColor); set => SetValue(() => BorderColor, value); }


        [Category("边框")]
        [DisplayName("粗细")]
        [Description("边框线条的粗细")]
        public int BorderThickness
        {
            get => GetValue(() => BorderThickness);
            set => SetValue(() => BorderThickness, value);
        }

        [Category("边框")]
        [DisplayName("圆角")]
        [Description("使边框表现为圆角")]
        public int BorderRound { get => GetValue(() => BorderRound); set => SetValue(() => BorderRound, value); }

        public int ViewMode { get => GetValue(() => ViewMode); set => SetValue(() => ViewMode, value); }


        [Category("边框")]
        [DisplayName("内边距")]
        [Description("在边框和内容区之间的距离")]
        public int BorderPadding { get => GetValue(() => BorderPadding); set => SetValue(() => BorderPadding, value); }


        public double MarqueeSpeed { get => GetValue(() => MarqueeSpeed); set => SetValue(() => MarqueeSpeed, value); }




        #region 广告窗口

        [Category("颜色")]
        [DisplayName("背景色")]
        [Description("设置背景颜色")]
        [JsonConverter(typeof(JsonColorConverter))]
        public Color BackColor
        {
            get => GetValue(() => BackColor);
            set => SetValue(() => BackColor, value);
        }
        [Category("字体")]
        [DisplayName("文本颜色")]
        [Description("将会使用这个颜色显示文字")]
        [JsonConverter(typeof(JsonColorConverter))]
        public Color FrontColor
        {
            get => GetValue(() => FrontColor);
            set => SetValue(() => FrontColor, value);
        }

        [Category("字体")]
        [DisplayName("加粗")]
        [Description("是否加粗字体")]
        public bool Blod { get => GetValue(() => Blod); set => SetValue(() => Blod, value); }


        #endregion



        /// <summary>
        /// VirtualWindow uses this to centre the text of its id badge.
        /// </summary>
        public HorizontalAlignment Align { get => GetValue(() => Align); set => SetValue(() => Align, value); }




        public string ShowText { get => GetValue(() => ShowText); set => SetValue(() => ShowText, value); }

        /// <summary>
        /// This is not serialized, so Clone loses it, and VirtualWindow.Hash also clears it on its
        /// hash copy.
        /// </summary>
        [JsonIgnore]
        public string Message { get => GetValue(() => Message); set => SetValue(() => Message, value); }

        [Category("基础")]
        [DisplayName("启用")]
        [Description("是否启用此项")]
        public bool Enabled { get => GetValue(() => Enabled); set => SetValue(() => Enabled, value); }


        /// <summary>
        /// Derived classes and JSON deserialization both use this constructor. new Size() and new
        /// Point() are both zero, unlike Size.Empty.
        /// </summary>
        public VirtualWindowBlock()
        {
            Size = new Size();
            Location = new Point();
            BackColor = Colors.Transparent;
            FrontColor = Colors.White;
            Blod = false;
            ShowText = string.Empty;
            // Both constructors set the same font family, so a block has one even before any JSON
            // is applied.
            FontFamily = new FontFamily("SimSun");
        }

        /// <summary>
        /// Geometry comes from the arguments and the other defaults match the parameterless
        /// constructor. Enabled, FontSize and the border settings are left to the caller, as
        /// VirtualWindow does with object initializers.
        /// </summary>
        public VirtualWindowBlock(int x, int y, int width, int height)
        {
            Size = new Size(width, height);
            Location = new Point(x, y);
            BackColor = Colors.Transparent;
            FrontColor = Colors.White;
            Blod = false;
            ShowText = string.Empty;
            FontFamily = new FontFamily("SimSun");
        }



    }
}
