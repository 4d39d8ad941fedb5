namespace edoupd820.VER503_26.ON_NSCHFDOPPR {
    using System.Xml.Serialization;
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    public class УчастникТипБанкРеквСвБанк {
        
        private string наимБанкField;
        
        private string бИКField;
        
        private string корСчетField;
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string НаимБанк {
            get {
                return this.наимБанкField;
            }
            set {
                this.наимБанкField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string БИК {
            get {
                return this.бИКField;
            }
            set {
                this.бИКField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string КорСчет {
            get {
                return this.корСчетField;
            }
            set {
                this.корСчетField = value;
            }
        }
    }
}
