using System;
using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Diagnostics;
using System.Runtime.Serialization;

namespace Customize.eldelix
{
    /// <summary>
    ///     自动生成的 C# 类
    /// </summary>
    [Serializable]
    [DebuggerStepThrough]
    [GeneratedCode("System.Runtime.Serialization", "4.0.0.0")]
    [DataContract(Name = "DataResult", Namespace = "http://schemas.datacontract.org/2004/07/WeightWCFService")]
    public class DataResult : IExtensibleDataObject, INotifyPropertyChanged
    {
        [NonSerialized] private ExtensionDataObject extensionDataField;

        [OptionalField] private int CodeField;

        [OptionalField] private string InfoField;

        [Browsable(false)]
        public ExtensionDataObject ExtensionData
        {
            get => extensionDataField;
            set => extensionDataField = value;
        }

        #region 成员

        [DataMember]
        public int Code
        {
            get => CodeField;
            set
            {
                if (!CodeField.Equals(value))
                {
                    CodeField = value;
                    RaisePropertyChanged("Code");
                }
            }
        }

        [DataMember]
        public string Info
        {
            get => InfoField;
            set
            {
                if (ReferenceEquals(InfoField, value) == false)
                {
                    InfoField = value;
                    RaisePropertyChanged("Info");
                }
            }
        }

        #endregion

        public event PropertyChangedEventHandler PropertyChanged;

        protected void RaisePropertyChanged(string propertyName)
        {
            var propertyChanged = PropertyChanged;
            if (propertyChanged != null)
            {
                propertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
