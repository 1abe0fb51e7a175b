/*
 * Describes a scrolling text area as a VirtualWindowBlock with an index, a float flag and a speed.
 * The constructor lets the base defaults run first, then replaces size, colours, font size and
 * sample text. Clone and Hash both go through JSON, so only serialized properties are copied or
 * hashed.
 */
using Newtonsoft.Json;
using SyncScreenV3.Entity;
using SyncScreenV3.Utils;
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Media;

namespace SyncScreenV3
{
    [Serializable]
    public class MarqueeWindow : VirtualWindowBlock
    {
        [Category("基础")]
        [DisplayName("序号")]
        [ReadOnly(true)]
        public int Index { get => GetValue(() => Index); set { SetValue(() => Index, value); Name = $"滚动区域(序号:{Index})"; } }


        [Category("基础")]
        [DisplayName("是否浮动")]
        public bool IsFloat { get => GetValue(() => IsFloat); set => SetValue(() => IsFloat, value); }
        public bool IsLatest { get => GetValue(() => IsLatest); set => SetValue(() => IsLatest, value); }

        public int Speed { get => GetValue(() => Speed); set => SetValue(() => Speed, value); }
        public bool ShowBizOnlyWaiting { get => GetValue(() => ShowBizOnlyWaiting); set => SetValue(() => ShowBizOnlyWaiting, value); }




        [JsonIgnore]
        public string Name { get => GetValue(() => Name); set => SetValue(() => Name, value); }

        public MarqueeWindow()
        {
            Enabled = true;
            Size = new Size(400, 32);
            BackColor = Colors.DarkGray;
            FrontColor = Colors.White;
            FontSize = 12;
            ShowText = "示例文本示例文本";
            Location = new Point(0, 0);
        }


        public MarqueeWindow Clone()
        {
            string json = JsonUtils.JsonSerializer(this);
            return JsonUtils.JsonDeserialize<MarqueeWindow>(json);
        }
        /// <summary>
        /// Two marquees that differ only in Name give the same result, because Name is left out of
        /// the JSON.
        /// </summary>
        public string Hash()
        {
            string json = JsonUtils.JsonSerializer(this);
            return EncryptUtils.ComputeMd5(json, true);
        }
    }
}
