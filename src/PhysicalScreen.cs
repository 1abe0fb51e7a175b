/*
 * Holds the position, size and background colour of an output screen, each stored through the
 * ViewModelBase accessors. Clone and Hash both serialize to JSON, so properties marked JsonIgnore
 * are neither copied nor hashed.
 */
using Newtonsoft.Json;
using SyncScreenV3.Entity;
using SyncScreenV3.Utils;
using System;
using System.Windows;
using System.Windows.Media;

namespace SyncScreenV3
{
    [Serializable]
    public class PhysicalScreen : ViewModelBase
    {
        public PhysicalScreen()
        {
            Location = new Point(0, 0);
            // The width follows the primary screen's working area at the moment of construction,
            // and the height starts at 64.
            Size = new Size(System.Windows.Forms.Screen.PrimaryScreen.WorkingArea.Width, 64);
            BackColor = Colors.Black;
        }

        public Point Location
        {
            get => GetValue(() => Location);
            set => SetValue(() => Location, value);
        }

        public Size Size
        {
            get => GetValue(() => Size);
            set => SetValue(() => Size, value);
        }


        [JsonConverter(typeof(JsonColorConverter))]
        public Color BackColor
        {
            get => GetValue(() => BackColor);
            set => SetValue(() => BackColor, value);
        }


        public int Index { get => GetValue(() => Index); set { SetValue(() => Index, value); Name = $"屏幕(序号:{Index})"; } }

        [JsonIgnore]
        public string Name { get => GetValue(() => Name); set => SetValue(() => Name, value); }

        /// <summary>
        /// Because this is excluded from the JSON, storing a Hash result here does not change the
        /// next Hash, and Clone does not carry the value over.
        /// </summary>
        [JsonIgnore]
        public string PreviousHash { get => GetValue(() => PreviousHash); set => SetValue(() => PreviousHash, value); }




        public PhysicalScreen Clone()
        {
            string json = JsonUtils.JsonSerializer(this);
            return JsonUtils.JsonDeserialize<PhysicalScreen>(json);
        }
        public string Hash()
        {
            string json = JsonUtils.JsonSerializer(this);
            return EncryptUtils.ComputeMd5(json, true);
        }
    }



}
