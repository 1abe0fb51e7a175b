/*
 * Models one counter window as a VirtualWindowBlock that owns five child blocks: an id badge, two
 * business text blocks, a status line and a clock. The base constructor sets the shared defaults,
 * then this constructor overrides size and colours and builds each child at a fixed offset inside
 * the window. Clone round-trips the whole tree through JSON. Hash hashes a clone in which
 * ReceiveTime is reset and the status Message is cleared, so the receive time does not affect the
 * result.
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
    public class VirtualWindow : VirtualWindowBlock
    {
        /// <summary>
        /// 接收时间
        /// </summary>
        public DateTime ReceiveTime { get => GetValue(() => ReceiveTime); set => SetValue(() => ReceiveTime, value); }

        [Category("基础")]
        [DisplayName("序号")]
        [ReadOnly(true)]
        public int Index { get => GetValue(() => Index); set { SetValue(() => Index, value); Name = $"窗口(屏序号:{Index})"; } }


        [Category("基础")]
        [DisplayName("是否浮动")]
        public bool IsFloat { get => GetValue(() => IsFloat); set => SetValue(() => IsFloat, value); }
        public bool IsLatest { get => GetValue(() => IsLatest); set => SetValue(() => IsLatest, value); }

        public bool ShowBizOnlyWaiting { get => GetValue(() => ShowBizOnlyWaiting); set => SetValue(() => ShowBizOnlyWaiting, value); }


        [JsonIgnore]
        public string Name { get => GetValue(() => Name); set => SetValue(() => Name, value); }


        public VirtualWindowBlock WindowIdBlock { get => GetValue(() => WindowIdBlock); set => SetValue(() => WindowIdBlock, value); }
        public VirtualWindowBlock ClockBlock { get => GetValue(() => ClockBlock); set => SetValue(() => ClockBlock, value); }

        public VirtualWindowBlock WindowBusinessBlock { get => GetValue(() => WindowBusinessBlock); set => SetValue(() => WindowBusinessBlock, value); }
        public VirtualWindowBlock WindowBusinessBlock2 { get => GetValue(() => WindowBusinessBlock2); set => SetValue(() => WindowBusinessBlock2, value); }

        public VirtualWindowBlock WindowStatusBlock { get => GetValue(() => WindowStatusBlock); set => SetValue(() => WindowStatusBlock, value); }


        /// <summary>
        /// Default 200x64 layout: a 40x40 number badge on the left and business text beside it (40
        /// + 160 = 200 wide). Status text spans the width below both from y = 40 (40 + 24 = 64 high).
        /// </summary>
        public VirtualWindow()
        {
            Enabled = true;
            Size = new Size(200, 64);
            BackColor = Colors.DarkGray;
            FrontColor = Colors.White;
            ShowText = string.Empty;


            WindowIdBlock = new VirtualWindowBlock(0, 0, 40, 40)
            {
                Enabled = true,
                FrontColor = Colors.Yellow,
                Align = HorizontalAlignment.Center,
                BorderColor = Colors.Red,
                BorderThickness = 1,
                BorderRound = 20,
                FontSize = 20,
                ShowText = "1"
            };

            WindowBusinessBlock = new VirtualWindowBlock(40, 0, 160, 40)
            {
                Enabled = true,
                FrontColor = Colors.Red,
                FontSize = 20,
                ShowText = "新窗口"
            };
            // This block occupies the same 40,0,160,40 rectangle as WindowBusinessBlock but starts
            // disabled, so by default only the first of the two is enabled in that area.
            WindowBusinessBlock2 = new VirtualWindowBlock(40, 0, 160, 40)
            {
                Enabled = false,
                FrontColor = Colors.White,
                FontSize = 20,
                ShowText = "欢迎光临"
            };

            WindowStatusBlock = new VirtualWindowBlock(0, 40, 200, 24)
            {
                Enabled = true,
                FrontColor = Colors.White,
                FontSize = 12,
                ShowText = "示例文本"
            };


            // The clock covers the whole 200x64 window and starts disabled with no text.
            ClockBlock = new VirtualWindowBlock(0, 0, 200, 64)
            {
                Enabled = false,
                FrontColor = Colors.White,
                FontSize = 20
            };

            Location = new Point(0, 0);
        }

        public Point Location { get => GetValue(() => Location); set => SetValue(() => Location, value); }


        public VirtualWindow Clone()
        {
            string json = JsonUtils.JsonSerializer(this);
            return JsonUtils.JsonDeserialize<VirtualWindow>(json);
        }
        public string Hash()
        {
            // Hashing works on a clone so the live window keeps its ReceiveTime. The clone always
            // has a WindowStatusBlock, because the constructor creates one and null values are
            // neither written nor read.
            var temp = Clone();
            temp.WindowStatusBlock.Message = null;
            // With ReceiveTime fixed, two windows that differ only in when they were received
            // produce the same hash.
            temp.ReceiveTime = DateTime.MinValue;
            string json = JsonUtils.JsonSerializer(temp);
            return EncryptUtils.ComputeMd5(json, true);
        }
    }
}
