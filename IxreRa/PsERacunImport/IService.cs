namespace IxreRa.PsERacunImport {
    using System;
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.ServiceContractAttribute(Namespace="http://eracun.posta.si/v1/EracunImport", ConfigurationName="PsERacunImport.IService")]
    public interface IService {
        
        [System.ServiceModel.OperationContractAttribute(Action="http://eracun.posta.si/v1/EracunImport/IService/PosljiNaUJP", ReplyAction="http://eracun.posta.si/v1/EracunImport/IService/PosljiNaUJPResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(ERacunLib.PsERacunImport.ErrorHandler), Action="http://eracun.posta.si/v1/EracunImport/IService/PosljiNaUJPErrorHandlerFault", Name="ErrorHandler", Namespace="http://eracun.posta.si/v1/ErrorHandler")]
        string PosljiNaUJP(ERacunLib.PsERacunImport.ERacunObj eracunObj);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://eracun.posta.si/v1/EracunImport/IService/PosljiNaUJP", ReplyAction="http://eracun.posta.si/v1/EracunImport/IService/PosljiNaUJPResponse")]
        System.Threading.Tasks.Task<string> PosljiNaUJPAsync(ERacunLib.PsERacunImport.ERacunObj eracunObj);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://eracun.posta.si/v1/EracunImport/IService/VrniStatusUJP", ReplyAction="http://eracun.posta.si/v1/EracunImport/IService/VrniStatusUJPResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(ERacunLib.PsERacunImport.ErrorHandler), Action="http://eracun.posta.si/v1/EracunImport/IService/VrniStatusUJPErrorHandlerFault", Name="ErrorHandler", Namespace="http://eracun.posta.si/v1/ErrorHandler")]
        ERacunLib.PsERacunImport.StatusUjp VrniStatusUJP(string eracunGuid);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://eracun.posta.si/v1/EracunImport/IService/VrniStatusUJP", ReplyAction="http://eracun.posta.si/v1/EracunImport/IService/VrniStatusUJPResponse")]
        System.Threading.Tasks.Task<ERacunLib.PsERacunImport.StatusUjp> VrniStatusUJPAsync(string eracunGuid);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://eracun.posta.si/v1/EracunImport/IService/PosljiNaEmail", ReplyAction="http://eracun.posta.si/v1/EracunImport/IService/PosljiNaEmailResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(ERacunLib.PsERacunImport.ErrorHandler), Action="http://eracun.posta.si/v1/EracunImport/IService/PosljiNaEmailErrorHandlerFault", Name="ErrorHandler", Namespace="http://eracun.posta.si/v1/ErrorHandler")]
        string PosljiNaEmail(ERacunLib.PsERacunImport.ERacunObj eracunObj, ERacunLib.PsERacunImport.EmailNastavitve emailNastavitveObj);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://eracun.posta.si/v1/EracunImport/IService/PosljiNaEmail", ReplyAction="http://eracun.posta.si/v1/EracunImport/IService/PosljiNaEmailResponse")]
        System.Threading.Tasks.Task<string> PosljiNaEmailAsync(ERacunLib.PsERacunImport.ERacunObj eracunObj, ERacunLib.PsERacunImport.EmailNastavitve emailNastavitveObj);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://eracun.posta.si/v1/EracunImport/IService/VrniStatusEmail", ReplyAction="http://eracun.posta.si/v1/EracunImport/IService/VrniStatusEmailResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(ERacunLib.PsERacunImport.ErrorHandler), Action="http://eracun.posta.si/v1/EracunImport/IService/VrniStatusEmailErrorHandlerFault", Name="ErrorHandler", Namespace="http://eracun.posta.si/v1/ErrorHandler")]
        ERacunLib.PsERacunImport.StatusEmail VrniStatusEmail(string eracunGuid);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://eracun.posta.si/v1/EracunImport/IService/VrniStatusEmail", ReplyAction="http://eracun.posta.si/v1/EracunImport/IService/VrniStatusEmailResponse")]
        System.Threading.Tasks.Task<ERacunLib.PsERacunImport.StatusEmail> VrniStatusEmailAsync(string eracunGuid);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://eracun.posta.si/v1/EracunImport/IService/VrniStatusArhiviranja", ReplyAction="http://eracun.posta.si/v1/EracunImport/IService/VrniStatusArhiviranjaResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(ERacunLib.PsERacunImport.ErrorHandler), Action="http://eracun.posta.si/v1/EracunImport/IService/VrniStatusArhiviranjaErrorHandlerF" +
            "ault", Name="ErrorHandler", Namespace="http://eracun.posta.si/v1/ErrorHandler")]
        ERacunLib.PsERacunImport.StatusArhiviranja VrniStatusArhiviranja(string eracunGuid);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://eracun.posta.si/v1/EracunImport/IService/VrniStatusArhiviranja", ReplyAction="http://eracun.posta.si/v1/EracunImport/IService/VrniStatusArhiviranjaResponse")]
        System.Threading.Tasks.Task<ERacunLib.PsERacunImport.StatusArhiviranja> VrniStatusArhiviranjaAsync(string eracunGuid);
    }
}
