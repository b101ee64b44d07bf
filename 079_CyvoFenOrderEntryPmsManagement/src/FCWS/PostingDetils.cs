namespace CyvoFen.OrderEntry.PmsManagement.FCWS {
    using System.Xml.Serialization;
    

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.6.1586.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://fideliocruise.de/")]
    public class PostingDetils : object, System.ComponentModel.INotifyPropertyChanged {
        
        private bool gbCallPostingField;

        private string gsPinField;

        private string gsUniquePostingIDField;

        private string gsCheckImageField;

        private byte[] gbyCheckImageField;

        private string gsPosInfoField;

        private string gsItemDetailField;

        private bool gbForcePostingField;

        private PostingTotal[] goPostingField;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=0)]
        public bool gbCallPosting {
            get {
                return this.gbCallPostingField;
            }
            set {
                this.gbCallPostingField = value;
                this.RaisePropertyChanged("gbCallPosting");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=1)]
        public string gsPin {
            get {
                return this.gsPinField;
            }
            set {
                this.gsPinField = value;
                this.RaisePropertyChanged("gsPin");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=2)]
        public string gsUniquePostingID {
            get {
                return this.gsUniquePostingIDField;
            }
            set {
                this.gsUniquePostingIDField = value;
                this.RaisePropertyChanged("gsUniquePostingID");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=3)]
        public string gsCheckImage {
            get {
                return this.gsCheckImageField;
            }
            set {
                this.gsCheckImageField = value;
                this.RaisePropertyChanged("gsCheckImage");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(DataType="base64Binary", Order=4)]
        public byte[] gbyCheckImage {
            get {
                return this.gbyCheckImageField;
            }
            set {
                this.gbyCheckImageField = value;
                this.RaisePropertyChanged("gbyCheckImage");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=5)]
        public string gsPosInfo {
            get {
                return this.gsPosInfoField;
            }
            set {
                this.gsPosInfoField = value;
                this.RaisePropertyChanged("gsPosInfo");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=6)]
        public string gsItemDetail {
            get {
                return this.gsItemDetailField;
            }
            set {
                this.gsItemDetailField = value;
                this.RaisePropertyChanged("gsItemDetail");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=7)]
        public bool gbForcePosting {
            get {
                return this.gbForcePostingField;
            }
            set {
                this.gbForcePostingField = value;
                this.RaisePropertyChanged("gbForcePosting");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlArrayAttribute(Order=8)]
        public PostingTotal[] goPosting {
            get {
                return this.goPostingField;
            }
            set {
                this.goPostingField = value;
                this.RaisePropertyChanged("goPosting");
            }
        }
        
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        
        protected void RaisePropertyChanged(string propertyName) {
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null)) {
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }


}
