namespace edoupd820.VER503_26.ON_NSCHFDOPPR {
    using System.Xml.Serialization;
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class СумАкцизТип {
        
        private object itemField;
        
        [System.Xml.Serialization.XmlElementAttribute("БезАкциз", typeof(СумАкцизТипБезАкциз))]
        [System.Xml.Serialization.XmlElementAttribute("СумАкциз", typeof(decimal))]
        public object Item {
            get {
                return this.itemField;
            }
            set {
                this.itemField = value;
            }
        }
    }
}
