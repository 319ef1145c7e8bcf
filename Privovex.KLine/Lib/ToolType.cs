namespace Privovex.KLine.Lib
{
    /// <summary>
    /// 工具栏上控件的类型
    /// </summary>
    public enum ToolType
    {
        /// <value>什么都不画（光标）</value>
        None = 0,

        /// <value>鼠标</value>
        Pointer = 1,

        /// <value>直线</value>
        Line = 2,

        /// <value>黄金分割线</value>
        GoldenSectionLine = 3,

        /// <value>斐波那契扇形线</value>
        GannFanLine = 4,

        /// <value>线段</value>
        SegmentLine = 5,

        /// <value>矩形</value>
        Rectangle = 6,

        /// <value>椭圆</value>
        Ellipse = 7,

        /// <value>箭头线</value>
        ArrowLine = 8,

        /// <value>颈线</value>
        PolyLine = 9,

        /// <value>标题</value>
        Text = 10,

        /// <value>最大值</value>
        Max = 11
    }

}
