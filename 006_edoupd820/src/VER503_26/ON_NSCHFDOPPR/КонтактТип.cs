namespace edoupd820.VER503_26.ON_NSCHFDOPPR {
    using System.Xml.Serialization;
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class КонтактТип {
        
        private string[] тлфField;
        
        private string[] элПочтаField;
        
        [System.Xml.Serialization.XmlElementAttribute("Тлф")]
        public string[] Тлф {
            get {
                return this.тлфField;
            }
            set {
                this.тлфField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("ЭлПочта")]
        public string[] ЭлПочта {
            get {
                return this.элПочтаField;
            }
            set {
                this.элПочтаField = value;
            }
        }
    }
}
