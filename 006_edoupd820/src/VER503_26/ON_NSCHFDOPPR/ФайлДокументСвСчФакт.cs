namespace edoupd820.VER503_26.ON_NSCHFDOPPR {
    using System.Xml.Serialization;
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    public class ФайлДокументСвСчФакт {
        
        private УчастникТип[] свПродField;
        
        private ФайлДокументСвСчФактГрузОт[] грузОтField;
        
        private УчастникТип[] грузПолучField;
        
        private РеквДокТип[] докПодтвОтгрНомField;
        
        private УчастникТип[] свПокупField;
        
        private ФайлДокументСвСчФактДенИзм денИзмField;
        
        private string номерДокField;
        
        private string датаДокField;
        
        [System.Xml.Serialization.XmlElementAttribute("СвПрод")]
        public УчастникТип[] СвПрод {
            get {
                return this.свПродField;
            }
            set {
                this.свПродField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("ГрузОт")]
        public ФайлДокументСвСчФактГрузОт[] ГрузОт {
            get {
                return this.грузОтField;
            }
            set {
                this.грузОтField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("ГрузПолуч")]
        public УчастникТип[] ГрузПолуч {
            get {
                return this.грузПолучField;
            }
            set {
                this.грузПолучField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("ДокПодтвОтгрНом")]
        public РеквДокТип[] ДокПодтвОтгрНом {
            get {
                return this.докПодтвОтгрНомField;
            }
            set {
                this.докПодтвОтгрНомField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("СвПокуп")]
        public УчастникТип[] СвПокуп {
            get {
                return this.свПокупField;
            }
            set {
                this.свПокупField = value;
            }
        }
        
        public ФайлДокументСвСчФактДенИзм ДенИзм {
            get {
                return this.денИзмField;
            }
            set {
                this.денИзмField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string НомерДок {
            get {
                return this.номерДокField;
            }
            set {
                this.номерДокField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string ДатаДок {
            get {
                return this.датаДокField;
            }
            set {
                this.датаДокField = value;
            }
        }
    }
}
