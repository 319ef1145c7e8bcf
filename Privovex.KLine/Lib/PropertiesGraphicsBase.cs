namespace Privovex.KLine.Lib
{
    /// <summary>
    /// 图形的可序列化副本（保存到 XML、撤销记录）
    /// </summary>
    public abstract class PropertiesGraphicsBase
    {
        public int Id { get; set; }

        /// <summary>
        /// 由副本重建图形
        /// </summary>
        public abstract GraphicsBase CreateGraphics();
    }
}
