namespace edoupd820.VER503_26.ON_NSCHFDOPPR {
    using System.Xml.Serialization;
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    public class УчастникТипИдСв {
        
        private object itemField;
        
        [System.Xml.Serialization.XmlElementAttribute("СвИП", typeof(УчастникТипИдСвСвИП))]
        [System.Xml.Serialization.XmlElementAttribute("СвЮЛУч", typeof(УчастникТипИдСвСвЮЛУч))]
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
