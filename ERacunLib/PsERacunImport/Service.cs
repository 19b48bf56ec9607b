namespace ERacunLib.PsERacunImport {
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    public class ServiceClient : System.ServiceModel.ClientBase<IService>, IService {
        
        public ServiceClient() {
        }
        
        public ServiceClient(string endpointConfigurationName) : 
                base(endpointConfigurationName) {
        }
        
        public ServiceClient(string endpointConfigurationName, string remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }
        
        public ServiceClient(string endpointConfigurationName, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }
        
        public ServiceClient(System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(binding, remoteAddress) {
        }
        
        public string PosljiNaUJP(ERacunObj eracunObj) {
            return base.Channel.PosljiNaUJP(eracunObj);
        }
        
        public System.Threading.Tasks.Task<string> PosljiNaUJPAsync(ERacunObj eracunObj) {
            return base.Channel.PosljiNaUJPAsync(eracunObj);
        }
        
        public StatusUjp VrniStatusUJP(string eracunGuid) {
            return base.Channel.VrniStatusUJP(eracunGuid);
        }
        
        public System.Threading.Tasks.Task<StatusUjp> VrniStatusUJPAsync(string eracunGuid) {
            return base.Channel.VrniStatusUJPAsync(eracunGuid);
        }
        
        public string PosljiNaEmail(ERacunObj eracunObj, EmailNastavitve emailNastavitveObj) {
            return base.Channel.PosljiNaEmail(eracunObj, emailNastavitveObj);
        }
        
        public System.Threading.Tasks.Task<string> PosljiNaEmailAsync(ERacunObj eracunObj, EmailNastavitve emailNastavitveObj) {
            return base.Channel.PosljiNaEmailAsync(eracunObj, emailNastavitveObj);
        }
        
        public StatusEmail VrniStatusEmail(string eracunGuid) {
            return base.Channel.VrniStatusEmail(eracunGuid);
        }
        
        public System.Threading.Tasks.Task<StatusEmail> VrniStatusEmailAsync(string eracunGuid) {
            return base.Channel.VrniStatusEmailAsync(eracunGuid);
        }
        
        public StatusArhiviranja VrniStatusArhiviranja(string eracunGuid) {
            return base.Channel.VrniStatusArhiviranja(eracunGuid);
        }
        
        public System.Threading.Tasks.Task<StatusArhiviranja> VrniStatusArhiviranjaAsync(string eracunGuid) {
            return base.Channel.VrniStatusArhiviranjaAsync(eracunGuid);
        }
    }
    
    [System.Runtime.Serialization.DataContractAttribute(Name="ERacunObj", Namespace="http://eracun.posta.si/v1/ERacunObj")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    public class ERacunObj : object, System.Runtime.Serialization.IExtensibleDataObject, System.ComponentModel.INotifyPropertyChanged {
        
        [System.NonSerializedAttribute()]
        private System.Runtime.Serialization.ExtensionDataObject extensionDataField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string ERacunXmlField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private Priloga[] PrilogeField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string ERacunXmlNazivField;
        
        [global::System.ComponentModel.BrowsableAttribute(false)]
        public System.Runtime.Serialization.ExtensionDataObject ExtensionData {
            get {
                return this.extensionDataField;
            }
            set {
                this.extensionDataField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string ERacunXml {
            get {
                return this.ERacunXmlField;
            }
            set {
                if ((object.ReferenceEquals(this.ERacunXmlField, value) != true)) {
                    this.ERacunXmlField = value;
                    this.RaisePropertyChanged("ERacunXml");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public Priloga[] Priloge {
            get {
                return this.PrilogeField;
            }
            set {
                if ((object.ReferenceEquals(this.PrilogeField, value) != true)) {
                    this.PrilogeField = value;
                    this.RaisePropertyChanged("Priloge");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(Order=2)]
        public string ERacunXmlNaziv {
            get {
                return this.ERacunXmlNazivField;
            }
            set {
                if ((object.ReferenceEquals(this.ERacunXmlNazivField, value) != true)) {
                    this.ERacunXmlNazivField = value;
                    this.RaisePropertyChanged("ERacunXmlNaziv");
                }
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
    
    [System.Runtime.Serialization.DataContractAttribute(Name="StatusUjp", Namespace="http://eracun.posta.si/v1/StatusERacuna")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    public class StatusUjp : object, System.Runtime.Serialization.IExtensibleDataObject, System.ComponentModel.INotifyPropertyChanged {
        
        [System.NonSerializedAttribute()]
        private System.Runtime.Serialization.ExtensionDataObject extensionDataField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string GuidZahtevkaField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private int UjpStatusField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string SporociloField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private System.Nullable<System.DateTime> DatumSinhronizacijeStatusaERacunaField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private System.Nullable<System.DateTime> DatumSpremembeStatusaNaUjpField;
        
        [global::System.ComponentModel.BrowsableAttribute(false)]
        public System.Runtime.Serialization.ExtensionDataObject ExtensionData {
            get {
                return this.extensionDataField;
            }
            set {
                this.extensionDataField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string GuidZahtevka {
            get {
                return this.GuidZahtevkaField;
            }
            set {
                if ((object.ReferenceEquals(this.GuidZahtevkaField, value) != true)) {
                    this.GuidZahtevkaField = value;
                    this.RaisePropertyChanged("GuidZahtevka");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public int UjpStatus {
            get {
                return this.UjpStatusField;
            }
            set {
                if ((this.UjpStatusField.Equals(value) != true)) {
                    this.UjpStatusField = value;
                    this.RaisePropertyChanged("UjpStatus");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(Order=2)]
        public string Sporocilo {
            get {
                return this.SporociloField;
            }
            set {
                if ((object.ReferenceEquals(this.SporociloField, value) != true)) {
                    this.SporociloField = value;
                    this.RaisePropertyChanged("Sporocilo");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(Order=3)]
        public System.Nullable<System.DateTime> DatumSinhronizacijeStatusaERacuna {
            get {
                return this.DatumSinhronizacijeStatusaERacunaField;
            }
            set {
                if ((this.DatumSinhronizacijeStatusaERacunaField.Equals(value) != true)) {
                    this.DatumSinhronizacijeStatusaERacunaField = value;
                    this.RaisePropertyChanged("DatumSinhronizacijeStatusaERacuna");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(Order=4)]
        public System.Nullable<System.DateTime> DatumSpremembeStatusaNaUjp {
            get {
                return this.DatumSpremembeStatusaNaUjpField;
            }
            set {
                if ((this.DatumSpremembeStatusaNaUjpField.Equals(value) != true)) {
                    this.DatumSpremembeStatusaNaUjpField = value;
                    this.RaisePropertyChanged("DatumSpremembeStatusaNaUjp");
                }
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
    
    [System.Runtime.Serialization.DataContractAttribute(Name="Priloga", Namespace="http://eracun.posta.si/v1/Priloga")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    public class Priloga : object, System.Runtime.Serialization.IExtensibleDataObject, System.ComponentModel.INotifyPropertyChanged {
        
        [System.NonSerializedAttribute()]
        private System.Runtime.Serialization.ExtensionDataObject extensionDataField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string NazivField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string TipField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private byte[] VsebinaField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string OpisField;
        
        [global::System.ComponentModel.BrowsableAttribute(false)]
        public System.Runtime.Serialization.ExtensionDataObject ExtensionData {
            get {
                return this.extensionDataField;
            }
            set {
                this.extensionDataField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Naziv {
            get {
                return this.NazivField;
            }
            set {
                if ((object.ReferenceEquals(this.NazivField, value) != true)) {
                    this.NazivField = value;
                    this.RaisePropertyChanged("Naziv");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Tip {
            get {
                return this.TipField;
            }
            set {
                if ((object.ReferenceEquals(this.TipField, value) != true)) {
                    this.TipField = value;
                    this.RaisePropertyChanged("Tip");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public byte[] Vsebina {
            get {
                return this.VsebinaField;
            }
            set {
                if ((object.ReferenceEquals(this.VsebinaField, value) != true)) {
                    this.VsebinaField = value;
                    this.RaisePropertyChanged("Vsebina");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(Order=3)]
        public string Opis {
            get {
                return this.OpisField;
            }
            set {
                if ((object.ReferenceEquals(this.OpisField, value) != true)) {
                    this.OpisField = value;
                    this.RaisePropertyChanged("Opis");
                }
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
    
    [System.Runtime.Serialization.DataContractAttribute(Name="ErrorHandler", Namespace="http://eracun.posta.si/v1/ErrorHandler")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    public class ErrorHandler : object, System.Runtime.Serialization.IExtensibleDataObject, System.ComponentModel.INotifyPropertyChanged {
        
        [System.NonSerializedAttribute()]
        private System.Runtime.Serialization.ExtensionDataObject extensionDataField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private System.DateTime DateTimeField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string ReasonField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private System.Guid RequestGuidField;
        
        [global::System.ComponentModel.BrowsableAttribute(false)]
        public System.Runtime.Serialization.ExtensionDataObject ExtensionData {
            get {
                return this.extensionDataField;
            }
            set {
                this.extensionDataField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.DateTime DateTime {
            get {
                return this.DateTimeField;
            }
            set {
                if ((this.DateTimeField.Equals(value) != true)) {
                    this.DateTimeField = value;
                    this.RaisePropertyChanged("DateTime");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Reason {
            get {
                return this.ReasonField;
            }
            set {
                if ((object.ReferenceEquals(this.ReasonField, value) != true)) {
                    this.ReasonField = value;
                    this.RaisePropertyChanged("Reason");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Guid RequestGuid {
            get {
                return this.RequestGuidField;
            }
            set {
                if ((this.RequestGuidField.Equals(value) != true)) {
                    this.RequestGuidField = value;
                    this.RaisePropertyChanged("RequestGuid");
                }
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
