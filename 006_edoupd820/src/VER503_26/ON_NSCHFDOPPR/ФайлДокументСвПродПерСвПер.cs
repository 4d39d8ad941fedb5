namespace edoupd820.VER503_26.ON_NSCHFDOPPR {
    using System.Xml.Serialization;
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    public class ФайлДокументСвПродПерСвПер {
        
        private object[] itemsField;
        
        private string содОперField;
        
        private string датаПерField;
        
        [System.Xml.Serialization.XmlElementAttribute("БезДокОснПер", typeof(ФайлДокументСвПродПерСвПерБезДокОснПер))]
        [System.Xml.Serialization.XmlElementAttribute("ОснПер", typeof(РеквДокТип))]
        public object[] Items {
            get {
                return this.itemsField;
            }
            set {
                this.itemsField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string СодОпер {
            get {
                return this.содОперField;
            }
            set {
                this.содОперField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string ДатаПер {
            get {
                return this.датаПерField;
            }
            set {
                this.датаПерField = value;
            }
        }
    }
}
