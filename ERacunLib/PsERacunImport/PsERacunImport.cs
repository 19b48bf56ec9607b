namespace ERacunLib.PsERacunImport {
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="EmailNastavitve", Namespace="http://eracun.posta.si/v1/EmailNastavitve")]
    [System.SerializableAttribute()]
    public class EmailNastavitve : object, System.Runtime.Serialization.IExtensibleDataObject, System.ComponentModel.INotifyPropertyChanged {

        [System.NonSerializedAttribute()]
        private System.Runtime.Serialization.ExtensionDataObject extensionDataField;

        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string[] NaslovnikiField;

        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string ZadevaField;

        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string TeloSporocilaField;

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
        public string[] Naslovniki {
            get {
                return this.NaslovnikiField;
            }
            set {
                if ((object.ReferenceEquals(this.NaslovnikiField, value) != true)) {
                    this.NaslovnikiField = value;
                    this.RaisePropertyChanged("Naslovniki");
                }
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Zadeva {
            get {
                return this.ZadevaField;
            }
            set {
                if ((object.ReferenceEquals(this.ZadevaField, value) != true)) {
                    this.ZadevaField = value;
                    this.RaisePropertyChanged("Zadeva");
                }
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute(Order=2)]
        public string TeloSporocila {
            get {
                return this.TeloSporocilaField;
            }
            set {
                if ((object.ReferenceEquals(this.TeloSporocilaField, value) != true)) {
                    this.TeloSporocilaField = value;
                    this.RaisePropertyChanged("TeloSporocila");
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

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="StatusEmail", Namespace="http://eracun.posta.si/v1/StatusEmail")]
    [System.SerializableAttribute()]
    public class StatusEmail : object, System.Runtime.Serialization.IExtensibleDataObject, System.ComponentModel.INotifyPropertyChanged {

        [System.NonSerializedAttribute()]
        private System.Runtime.Serialization.ExtensionDataObject extensionDataField;

        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string GuidZahtevkaField;

        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private int StatusPosiljanjaNaEmailField;

        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string SporociloField;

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
        public int StatusPosiljanjaNaEmail {
            get {
                return this.StatusPosiljanjaNaEmailField;
            }
            set {
                if ((this.StatusPosiljanjaNaEmailField.Equals(value) != true)) {
                    this.StatusPosiljanjaNaEmailField = value;
                    this.RaisePropertyChanged("StatusPosiljanjaNaEmail");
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

        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

        protected void RaisePropertyChanged(string propertyName) {
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null)) {
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="StatusArhiviranja", Namespace="http://eracun.posta.si/v1/StatusArhiviranja")]
    [System.SerializableAttribute()]
    public class StatusArhiviranja : object, System.Runtime.Serialization.IExtensibleDataObject, System.ComponentModel.INotifyPropertyChanged {

        [System.NonSerializedAttribute()]
        private System.Runtime.Serialization.ExtensionDataObject extensionDataField;

        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string GuidZahtevkaField;

        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private int StatusArhiviranjaEracunaField;

        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string SporociloField;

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
        public int StatusArhiviranjaEracuna {
            get {
                return this.StatusArhiviranjaEracunaField;
            }
            set {
                if ((this.StatusArhiviranjaEracunaField.Equals(value) != true)) {
                    this.StatusArhiviranjaEracunaField = value;
                    this.RaisePropertyChanged("StatusArhiviranjaEracuna");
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

        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

        protected void RaisePropertyChanged(string propertyName) {
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null)) {
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.ServiceContractAttribute(Namespace="http://eracun.posta.si/v1/EracunImport", ConfigurationName="PsERacunImport.IService")]
    public interface IService {
        
        [System.ServiceModel.OperationContractAttribute(Action="http://eracun.posta.si/v1/EracunImport/IService/PosljiNaUJP", ReplyAction="http://eracun.posta.si/v1/EracunImport/IService/PosljiNaUJPResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(ErrorHandler), Action="http://eracun.posta.si/v1/EracunImport/IService/PosljiNaUJPErrorHandlerFault", Name="ErrorHandler", Namespace="http://eracun.posta.si/v1/ErrorHandler")]
        string PosljiNaUJP(ERacunObj eracunObj);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://eracun.posta.si/v1/EracunImport/IService/PosljiNaUJP", ReplyAction="http://eracun.posta.si/v1/EracunImport/IService/PosljiNaUJPResponse")]
        System.Threading.Tasks.Task<string> PosljiNaUJPAsync(ERacunObj eracunObj);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://eracun.posta.si/v1/EracunImport/IService/VrniStatusUJP", ReplyAction="http://eracun.posta.si/v1/EracunImport/IService/VrniStatusUJPResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(ErrorHandler), Action="http://eracun.posta.si/v1/EracunImport/IService/VrniStatusUJPErrorHandlerFault", Name="ErrorHandler", Namespace="http://eracun.posta.si/v1/ErrorHandler")]
        StatusUjp VrniStatusUJP(string eracunGuid);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://eracun.posta.si/v1/EracunImport/IService/VrniStatusUJP", ReplyAction="http://eracun.posta.si/v1/EracunImport/IService/VrniStatusUJPResponse")]
        System.Threading.Tasks.Task<StatusUjp> VrniStatusUJPAsync(string eracunGuid);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://eracun.posta.si/v1/EracunImport/IService/PosljiNaEmail", ReplyAction="http://eracun.posta.si/v1/EracunImport/IService/PosljiNaEmailResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(ErrorHandler), Action="http://eracun.posta.si/v1/EracunImport/IService/PosljiNaEmailErrorHandlerFault", Name="ErrorHandler", Namespace="http://eracun.posta.si/v1/ErrorHandler")]
        string PosljiNaEmail(ERacunObj eracunObj, EmailNastavitve emailNastavitveObj);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://eracun.posta.si/v1/EracunImport/IService/PosljiNaEmail", ReplyAction="http://eracun.posta.si/v1/EracunImport/IService/PosljiNaEmailResponse")]
        System.Threading.Tasks.Task<string> PosljiNaEmailAsync(ERacunObj eracunObj, EmailNastavitve emailNastavitveObj);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://eracun.posta.si/v1/EracunImport/IService/VrniStatusEmail", ReplyAction="http://eracun.posta.si/v1/EracunImport/IService/VrniStatusEmailResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(ErrorHandler), Action="http://eracun.posta.si/v1/EracunImport/IService/VrniStatusEmailErrorHandlerFault", Name="ErrorHandler", Namespace="http://eracun.posta.si/v1/ErrorHandler")]
        StatusEmail VrniStatusEmail(string eracunGuid);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://eracun.posta.si/v1/EracunImport/IService/VrniStatusEmail", ReplyAction="http://eracun.posta.si/v1/EracunImport/IService/VrniStatusEmailResponse")]
        System.Threading.Tasks.Task<StatusEmail> VrniStatusEmailAsync(string eracunGuid);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://eracun.posta.si/v1/EracunImport/IService/VrniStatusArhiviranja", ReplyAction="http://eracun.posta.si/v1/EracunImport/IService/VrniStatusArhiviranjaResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(ErrorHandler), Action="http://eracun.posta.si/v1/EracunImport/IService/VrniStatusArhiviranjaErrorHandlerFault" +
            "", Name="ErrorHandler", Namespace="http://eracun.posta.si/v1/ErrorHandler")]
        StatusArhiviranja VrniStatusArhiviranja(string eracunGuid);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://eracun.posta.si/v1/EracunImport/IService/VrniStatusArhiviranja", ReplyAction="http://eracun.posta.si/v1/EracunImport/IService/VrniStatusArhiviranjaResponse")]
        System.Threading.Tasks.Task<StatusArhiviranja> VrniStatusArhiviranjaAsync(string eracunGuid);
    }
}
