// Plain stand-in for the maker's ZP.V2U library, the VGA-capture device's shared memory: it only keeps its settings node.
using System.Xml;

namespace ZP.V2U
{
    public class ShareMemManager
    {
        private XmlNode xmlConfig;

        public void InitializeFromXmlFile(XmlNode xmlConfig)
        {
            this.xmlConfig = xmlConfig;
        }
    }
}
