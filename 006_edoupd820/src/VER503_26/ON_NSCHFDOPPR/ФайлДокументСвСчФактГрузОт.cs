namespace edoupd820.VER503_26.ON_NSCHFDOPPR {
    using System.Xml.Serialization;
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    public class ФайлДокументСвСчФактГрузОт {
        
        private object itemField;
        
        [System.Xml.Serialization.XmlElementAttribute("ГрузОтпр", typeof(УчастникТип))]
        [System.Xml.Serialization.XmlElementAttribute("ОнЖе", typeof(ФайлДокументСвСчФактГрузОтОнЖе))]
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
