namespace edoupd820.VER503_26.ON_NSCHFDOPPR {
    using System.Xml.Serialization;
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    public class ФайлДокументСвПродПер {
        
        private ФайлДокументСвПродПерСвПер свПерField;
        
        public ФайлДокументСвПродПерСвПер СвПер {
            get {
                return this.свПерField;
            }
            set {
                this.свПерField = value;
            }
        }
    }
}
