using System.Runtime.Serialization;
using Privovex.KLine.Lib;

namespace Privovex.KLine.Utilities
{
    /// <summary>
    /// 可序列化的图形实体接口
    /// </summary>
    public interface ISynchronousGraphics : IGraphicsBase
    {
        /// <value>起始时点位置</value>
        [DataMember]
        PointToIndex StartIndex { get; set; }

        /// <value>图形颜色</value>
        [DataMember]
        string Foreground { get; set; }

        /// <summary>
        /// 创建继承自GraphicsBase的图形实体
        /// </summary>
        /// <returns>图形实体</returns>
        GraphicsBase CreateGraphics();

        /// <summary>
        /// 更新当前图形属性
        /// </summary>
        /// <param name="graphics">要被拷贝的可序列化图形</param>
        void Update(ISynchronousGraphics graphics);

        /// <summary>
        /// 移动图形实体
        /// </summary>
        /// <param name="offset">移动的偏移量</param>
        void Move(int offset);
    }
}
