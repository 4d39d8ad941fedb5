namespace edoupd820.VER503_26.ON_NSCHFDOPPR {
    using System.Xml.Serialization;
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="", IsNullable=false)]
    public class Файл {
        
        private ФайлДокумент документField;
        
        private string идФайлField;
        
        private ФайлВерсФорм версФормField;
        
        private string версПрогField;
        
        public ФайлДокумент Документ {
            get {
                return this.документField;
            }
            set {
                this.документField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string ИдФайл {
            get {
                return this.идФайлField;
            }
            set {
                this.идФайлField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public ФайлВерсФорм ВерсФорм {
            get {
                return this.версФормField;
            }
            set {
                this.версФормField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string ВерсПрог {
            get {
                return this.версПрогField;
            }
            set {
                this.версПрогField = value;
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    public class ФайлДокумент {
        
        private ФайлДокументСвСчФакт свСчФактField;
        
        private ФайлДокументТаблСчФакт таблСчФактField;
        
        private ФайлДокументСвПродПер свПродПерField;
        
        private ФайлДокументПодписант[] подписантField;
        
        private РеквДокТип оснДоверОргСостField;
        
        private ФайлДокументКНД кНДField;
        
        private string уИДField;
        
        private ФайлДокументФункция функцияField;
        
        private string поФактХЖField;
        
        private string наимДокОпрField;
        
        private string датаИнфПрField;
        
        private string времИнфПрField;
        
        private string наимЭконСубСостField;
        
        private string соглСтрДопИнфField;
        
        public ФайлДокументСвСчФакт СвСчФакт {
            get {
                return this.свСчФактField;
            }
            set {
                this.свСчФактField = value;
            }
        }
        
        public ФайлДокументТаблСчФакт ТаблСчФакт {
            get {
                return this.таблСчФактField;
            }
            set {
                this.таблСчФактField = value;
            }
        }
        
        public ФайлДокументСвПродПер СвПродПер {
            get {
                return this.свПродПерField;
            }
            set {
                this.свПродПерField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("Подписант")]
        public ФайлДокументПодписант[] Подписант {
            get {
                return this.подписантField;
            }
            set {
                this.подписантField = value;
            }
        }
        
        public РеквДокТип ОснДоверОргСост {
            get {
                return this.оснДоверОргСостField;
            }
            set {
                this.оснДоверОргСостField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public ФайлДокументКНД КНД {
            get {
                return this.кНДField;
            }
            set {
                this.кНДField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string УИД {
            get {
                return this.уИДField;
            }
            set {
                this.уИДField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public ФайлДокументФункция Функция {
            get {
                return this.функцияField;
            }
            set {
                this.функцияField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string ПоФактХЖ {
            get {
                return this.поФактХЖField;
            }
            set {
                this.поФактХЖField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string НаимДокОпр {
            get {
                return this.наимДокОпрField;
            }
            set {
                this.наимДокОпрField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string ДатаИнфПр {
            get {
                return this.датаИнфПрField;
            }
            set {
                this.датаИнфПрField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string ВремИнфПр {
            get {
                return this.времИнфПрField;
            }
            set {
                this.времИнфПрField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string НаимЭконСубСост {
            get {
                return this.наимЭконСубСостField;
            }
            set {
                this.наимЭконСубСостField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string СоглСтрДопИнф {
            get {
                return this.соглСтрДопИнфField;
            }
            set {
                this.соглСтрДопИнфField = value;
            }
        }
    }
}
