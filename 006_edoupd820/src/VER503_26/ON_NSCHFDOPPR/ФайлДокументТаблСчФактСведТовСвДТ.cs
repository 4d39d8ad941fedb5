namespace edoupd820.VER503_26.ON_NSCHFDOPPR {
    using System.Xml.Serialization;
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    public class ФайлДокументТаблСчФактСведТовСвДТ {
        
        private string кодПроисхField;
        
        private string номерДТField;
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string КодПроисх {
            get {
                return this.кодПроисхField;
            }
            set {
                this.кодПроисхField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string НомерДТ {
            get {
                return this.номерДТField;
            }
            set {
                this.номерДТField = value;
            }
        }
    }
}
