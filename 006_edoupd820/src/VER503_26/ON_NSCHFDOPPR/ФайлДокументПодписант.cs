namespace edoupd820.VER503_26.ON_NSCHFDOPPR {
    using System.Xml.Serialization;
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    public class ФайлДокументПодписант {
        
        private ФИОТип фИОField;
        
        private string должнField;
        
        private ФайлДокументПодписантТипПодпис типПодписField;
        
        private bool типПодписSpecifiedField;
        
        private ФайлДокументПодписантСпосПодтПолном спосПодтПолномField;
        
        public ФИОТип ФИО {
            get {
                return this.фИОField;
            }
            set {
                this.фИОField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string Должн {
            get {
                return this.должнField;
            }
            set {
                this.должнField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public ФайлДокументПодписантТипПодпис ТипПодпис {
            get {
                return this.типПодписField;
            }
            set {
                this.типПодписField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool ТипПодписSpecified {
            get {
                return this.типПодписSpecifiedField;
            }
            set {
                this.типПодписSpecifiedField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public ФайлДокументПодписантСпосПодтПолном СпосПодтПолном {
            get {
                return this.спосПодтПолномField;
            }
            set {
                this.спосПодтПолномField = value;
            }
        }
    }
}
