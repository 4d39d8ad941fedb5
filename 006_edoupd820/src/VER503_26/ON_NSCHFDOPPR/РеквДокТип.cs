namespace edoupd820.VER503_26.ON_NSCHFDOPPR {
    using System.Xml.Serialization;
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class РеквДокТип {
        
        private string реквНаимДокField;
        
        private string реквНомерДокField;
        
        private string реквДатаДокField;
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string РеквНаимДок {
            get {
                return this.реквНаимДокField;
            }
            set {
                this.реквНаимДокField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string РеквНомерДок {
            get {
                return this.реквНомерДокField;
            }
            set {
                this.реквНомерДокField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string РеквДатаДок {
            get {
                return this.реквДатаДокField;
            }
            set {
                this.реквДатаДокField = value;
            }
        }
    }
}
