/*
 * Builds the root object written to XML: it walks the canvas visuals, keeps those marked as user
 * drawn, turns each into its serializable copy, and drops those that have none. The XmlInclude
 * attributes tell XmlSerializer which derived copy types may appear in the Graphics array.
 */
using System.Linq;
using System.Windows.Media;
using System.Xml.Serialization;

namespace Privovex.KLine.Lib
{
    /// <summary>
    /// 画布上用户画线保存到 XML 时的根对象；图表自身的图形和没有可序列化副本的图形不保存
    /// </summary>
    [XmlInclude(typeof(PropertiesGraphicsLine))]
    [XmlInclude(typeof(PropertiesGraphicsRectangle))]
    [XmlInclude(typeof(PropertiesGraphicsEllipse))]
    [XmlInclude(typeof(PropertiesGraphicsPolyLine))]
    [XmlInclude(typeof(PropertiesGraphicsText))]
    public class SerializationHelper
    {
        public SerializationHelper()
        {
        }

        public SerializationHelper(VisualCollection collection)
        {
            // Cast throws if any visual in the collection is not a GraphicsBase. A null from
            // CreateSerializedObject, as the selection box returns, is filtered out, so the array
            // holds no nulls.
            Graphics = collection.Cast<GraphicsBase>()
                .Where(g => g.CurrentGraphicsType == GraphicsType.UserPaint)
                .Select(g => g.CreateSerializedObject())
                .Where(p => p != null)
                .ToArray();
        }

        /// <summary>
        /// Typed as the base class, so XmlSerializer can only write the derived types listed in
        /// XmlInclude; a copy type missing from that list fails to serialize.
        /// </summary>
        public PropertiesGraphicsBase[] Graphics { get; set; }
    }
}
