namespace IxreRa.DavBlagSvc {
    
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.ServiceContractAttribute(Namespace="http://www.fu.gov.si/", ConfigurationName="DavBlagSvc.FiscalVerificationPortType")]
    public interface FiscalVerificationPortType {
        
        // CODEGEN: Generating message contract since the wrapper name (invoiceRequest) of message invoiceRequest1 does not match the default value (invoice)
        [System.ServiceModel.OperationContractAttribute(Action="/invoices", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        IxreRa.DavBlagSvc.invoiceResponse1 invoice(IxreRa.DavBlagSvc.invoiceRequest1 request);
        
        // CODEGEN: Generating message contract since the wrapper name (invoiceRequest) of message invoiceRequest1 does not match the default value (invoice)
        [System.ServiceModel.OperationContractAttribute(Action="/invoices", ReplyAction="*")]
        System.Threading.Tasks.Task<IxreRa.DavBlagSvc.invoiceResponse1> invoiceAsync(IxreRa.DavBlagSvc.invoiceRequest1 request);
        
        // CODEGEN: Generating message contract since the wrapper name (businessPremiseRequest) of message businessPremiseRequest1 does not match the default value (businessPremise)
        [System.ServiceModel.OperationContractAttribute(Action="/invoices/register", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        IxreRa.DavBlagSvc.businessPremiseResponse1 businessPremise(IxreRa.DavBlagSvc.businessPremiseRequest1 request);
        
        // CODEGEN: Generating message contract since the wrapper name (businessPremiseRequest) of message businessPremiseRequest1 does not match the default value (businessPremise)
        [System.ServiceModel.OperationContractAttribute(Action="/invoices/register", ReplyAction="*")]
        System.Threading.Tasks.Task<IxreRa.DavBlagSvc.businessPremiseResponse1> businessPremiseAsync(IxreRa.DavBlagSvc.businessPremiseRequest1 request);
        
        [System.ServiceModel.OperationContractAttribute(Action="/echo", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        IxreRa.DavBlagSvc.echoResponse echo(IxreRa.DavBlagSvc.echoRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="/echo", ReplyAction="*")]
        System.Threading.Tasks.Task<IxreRa.DavBlagSvc.echoResponse> echoAsync(IxreRa.DavBlagSvc.echoRequest request);
    }
}
