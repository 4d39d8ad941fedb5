namespace edoupd820.VER503_26.ON_NSCHFDOPPR {
    using System.Xml.Serialization;
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    public class ФайлДокументТаблСчФактСведТовДопСведТов {
        
        private string[] крНаимСтрПрField;
        
        private ФайлДокументТаблСчФактСведТовДопСведТовНомСредИдентТов[] номСредИдентТовField;
        
        private string кодТовField;
        
        private string артикулТовField;
        
        [System.Xml.Serialization.XmlElementAttribute("КрНаимСтрПр")]
        public string[] КрНаимСтрПр {
            get {
                return this.крНаимСтрПрField;
            }
            set {
                this.крНаимСтрПрField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("НомСредИдентТов")]
        public ФайлДокументТаблСчФактСведТовДопСведТовНомСредИдентТов[] НомСредИдентТов {
            get {
                return this.номСредИдентТовField;
            }
            set {
                this.номСредИдентТовField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string КодТов {
            get {
                return this.кодТовField;
            }
            set {
                this.кодТовField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string АртикулТов {
            get {
                return this.артикулТовField;
            }
            set {
                this.артикулТовField = value;
            }
        }
    }
}
