namespace Customize.eldelix {
    using System.Runtime.Serialization;
    
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="LabReport", Namespace="http://schemas.datacontract.org/2004/07/WeightWCFService")]
    [System.SerializableAttribute()]
    public partial class LabReport : object, System.Runtime.Serialization.IExtensibleDataObject, System.ComponentModel.INotifyPropertyChanged {
        
        [System.NonSerializedAttribute()]
        private System.Runtime.Serialization.ExtensionDataObject extensionDataField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string DanHaoField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private decimal ImpurityAmountField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string ImpurityDetailsField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private decimal ImpurityPercentField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private int LabCountField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string LabManField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string LabNumField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private int LabResultField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string LabTimeField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private decimal NetAmountField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string Part1Field;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string Part10Field;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string Part2Field;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string Part3Field;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string Part4Field;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string Part5Field;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string Part6Field;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string Part7Field;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string Part8Field;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string Part9Field;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string QualityPicturePathField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private decimal SampleAmountField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string SamplerField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private decimal SinglePriceField;
        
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
        public string DanHao {
            get {
                return this.DanHaoField;
            }
            set {
                if ((object.ReferenceEquals(this.DanHaoField, value) != true)) {
                    this.DanHaoField = value;
                    this.RaisePropertyChanged("DanHao");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public decimal ImpurityAmount {
            get {
                return this.ImpurityAmountField;
            }
            set {
                if ((this.ImpurityAmountField.Equals(value) != true)) {
                    this.ImpurityAmountField = value;
                    this.RaisePropertyChanged("ImpurityAmount");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string ImpurityDetails {
            get {
                return this.ImpurityDetailsField;
            }
            set {
                if ((object.ReferenceEquals(this.ImpurityDetailsField, value) != true)) {
                    this.ImpurityDetailsField = value;
                    this.RaisePropertyChanged("ImpurityDetails");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public decimal ImpurityPercent {
            get {
                return this.ImpurityPercentField;
            }
            set {
                if ((this.ImpurityPercentField.Equals(value) != true)) {
                    this.ImpurityPercentField = value;
                    this.RaisePropertyChanged("ImpurityPercent");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public int LabCount {
            get {
                return this.LabCountField;
            }
            set {
                if ((this.LabCountField.Equals(value) != true)) {
                    this.LabCountField = value;
                    this.RaisePropertyChanged("LabCount");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string LabMan {
            get {
                return this.LabManField;
            }
            set {
                if ((object.ReferenceEquals(this.LabManField, value) != true)) {
                    this.LabManField = value;
                    this.RaisePropertyChanged("LabMan");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string LabNum {
            get {
                return this.LabNumField;
            }
            set {
                if ((object.ReferenceEquals(this.LabNumField, value) != true)) {
                    this.LabNumField = value;
                    this.RaisePropertyChanged("LabNum");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public int LabResult {
            get {
                return this.LabResultField;
            }
            set {
                if ((this.LabResultField.Equals(value) != true)) {
                    this.LabResultField = value;
                    this.RaisePropertyChanged("LabResult");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string LabTime {
            get {
                return this.LabTimeField;
            }
            set {
                if ((object.ReferenceEquals(this.LabTimeField, value) != true)) {
                    this.LabTimeField = value;
                    this.RaisePropertyChanged("LabTime");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public decimal NetAmount {
            get {
                return this.NetAmountField;
            }
            set {
                if ((this.NetAmountField.Equals(value) != true)) {
                    this.NetAmountField = value;
                    this.RaisePropertyChanged("NetAmount");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Part1 {
            get {
                return this.Part1Field;
            }
            set {
                if ((object.ReferenceEquals(this.Part1Field, value) != true)) {
                    this.Part1Field = value;
                    this.RaisePropertyChanged("Part1");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Part10 {
            get {
                return this.Part10Field;
            }
            set {
                if ((object.ReferenceEquals(this.Part10Field, value) != true)) {
                    this.Part10Field = value;
                    this.RaisePropertyChanged("Part10");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Part2 {
            get {
                return this.Part2Field;
            }
            set {
                if ((object.ReferenceEquals(this.Part2Field, value) != true)) {
                    this.Part2Field = value;
                    this.RaisePropertyChanged("Part2");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Part3 {
            get {
                return this.Part3Field;
            }
            set {
                if ((object.ReferenceEquals(this.Part3Field, value) != true)) {
                    this.Part3Field = value;
                    this.RaisePropertyChanged("Part3");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Part4 {
            get {
                return this.Part4Field;
            }
            set {
                if ((object.ReferenceEquals(this.Part4Field, value) != true)) {
                    this.Part4Field = value;
                    this.RaisePropertyChanged("Part4");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Part5 {
            get {
                return this.Part5Field;
            }
            set {
                if ((object.ReferenceEquals(this.Part5Field, value) != true)) {
                    this.Part5Field = value;
                    this.RaisePropertyChanged("Part5");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Part6 {
            get {
                return this.Part6Field;
            }
            set {
                if ((object.ReferenceEquals(this.Part6Field, value) != true)) {
                    this.Part6Field = value;
                    this.RaisePropertyChanged("Part6");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Part7 {
            get {
                return this.Part7Field;
            }
            set {
                if ((object.ReferenceEquals(this.Part7Field, value) != true)) {
                    this.Part7Field = value;
                    this.RaisePropertyChanged("Part7");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Part8 {
            get {
                return this.Part8Field;
            }
            set {
                if ((object.ReferenceEquals(this.Part8Field, value) != true)) {
                    this.Part8Field = value;
                    this.RaisePropertyChanged("Part8");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Part9 {
            get {
                return this.Part9Field;
            }
            set {
                if ((object.ReferenceEquals(this.Part9Field, value) != true)) {
                    this.Part9Field = value;
                    this.RaisePropertyChanged("Part9");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string QualityPicturePath {
            get {
                return this.QualityPicturePathField;
            }
            set {
                if ((object.ReferenceEquals(this.QualityPicturePathField, value) != true)) {
                    this.QualityPicturePathField = value;
                    this.RaisePropertyChanged("QualityPicturePath");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public decimal SampleAmount {
            get {
                return this.SampleAmountField;
            }
            set {
                if ((this.SampleAmountField.Equals(value) != true)) {
                    this.SampleAmountField = value;
                    this.RaisePropertyChanged("SampleAmount");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Sampler {
            get {
                return this.SamplerField;
            }
            set {
                if ((object.ReferenceEquals(this.SamplerField, value) != true)) {
                    this.SamplerField = value;
                    this.RaisePropertyChanged("Sampler");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public decimal SinglePrice {
            get {
                return this.SinglePriceField;
            }
            set {
                if ((this.SinglePriceField.Equals(value) != true)) {
                    this.SinglePriceField = value;
                    this.RaisePropertyChanged("SinglePrice");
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
