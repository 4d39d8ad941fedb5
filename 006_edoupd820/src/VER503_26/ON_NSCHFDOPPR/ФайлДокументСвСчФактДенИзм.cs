namespace edoupd820.VER503_26.ON_NSCHFDOPPR {
    using System.Xml.Serialization;
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    public class ФайлДокументСвСчФактДенИзм {
        
        private string кодОКВField;
        
        private string наимОКВField;
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string КодОКВ {
            get {
                return this.кодОКВField;
            }
            set {
                this.кодОКВField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string НаимОКВ {
            get {
                return this.наимОКВField;
            }
            set {
                this.наимОКВField = value;
            }
        }
    }
}
