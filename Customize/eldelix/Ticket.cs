/*
 * Holds one ticket record as a data contract whose properties DataContractSerializer writes and
 * reads, and notifies listeners when a property changes. Each private field backs one public
 * property. The getter returns the field. Each data-member setter stores the incoming value only
 * when it differs from the stored one, then calls RaisePropertyChanged with the property's name,
 * which invokes any PropertyChanged subscribers. Elements that arrive in a payload but match no
 * member are kept in ExtensionData, so they are written back out on the next serialization. The
 * fields also carry binary-serialization attributes, so field-based formatters can handle the same
 * type.
 */
namespace Customize.eldelix {
    /// <summary>
    /// The DataContract attribute makes the XML element name "Ticket" in the contract namespace it
    /// names, and both parts must match the peer's contract or deserialization fails. KnownType
    /// registers AutoTicket, so the serializer accepts an AutoTicket instance wherever a Ticket is
    /// declared; removing it makes such payloads fail with an unknown-type error. Serializable
    /// applies only to field-based formatters, which is why the fields carry OptionalField and
    /// NonSerialized. DebuggerStepThrough makes the debugger step over these members instead of
    /// into them.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [global::System.SerializableAttribute()]
    [global::System.Diagnostics.DebuggerStepThroughAttribute()]
    [global::System.Runtime.Serialization.DataContractAttribute(Name="Ticket", Namespace="http://schemas.datacontract.org/2004/07/WeightWCFService")]
    [global::System.Runtime.Serialization.KnownTypeAttribute(typeof(AutoTicket))]
    public class Ticket : object, global::System.Runtime.Serialization.IExtensibleDataObject, global::System.ComponentModel.INotifyPropertyChanged {
        
        /// <summary>
        /// Backing store for ExtensionData, which holds the elements DataContractSerializer read
        /// but could not map to a member. NonSerialized keeps this object out of field-based binary
        /// serialization, so unknown data survives only a data-contract round trip, not a binary
        /// one.
        /// </summary>
        [global::System.NonSerializedAttribute()]
        private global::System.Runtime.Serialization.ExtensionDataObject extensionDataField;
        
        /// <summary>
        /// OptionalField on this and each following field means a binary stream that lacks the
        /// field still deserializes, with the field left at its type's default. For example, a
        /// stream without accountTypeField yields AccountType 0 instead of an exception. It has no
        /// effect on DataContractSerializer, which uses the DataMember attributes on the
        /// properties.
        /// </summary>
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private int accountTypeField;
        
        /// <summary>
        /// String fields start as null, not empty. A payload that omits the element leaves the
        /// field null, so readers of Appraisee and similar strings must handle null.
        /// </summary>
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private string appraiseeField;
        
        /// <summary>
        /// Decimal fields default to 0m when absent. Decimal keeps the scale it was given, so
        /// 12.50m and 12.5m are stored as different representations of the same value.
        /// </summary>
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private decimal assistActualAccountField;
        
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private decimal assistPlanAccountField;
        
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private string assistWeiField;
        
        /// <summary>
        /// BatchNum is an int while BatchStock is a string, so the two are set and compared
        /// independently; nothing here keeps them consistent.
        /// </summary>
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private int batchNumField;
        
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private string batchStockField;
        
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private int bdStateField;
        
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private int businessTypeField;
        
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private int cangNumField;
        
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private string cardNumField;
        
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private string carrierField;
        
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private string causeField;
        
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private string clientPartField;
        
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private int clientPartIdField;
        
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private string coachNumField;
        
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private string containerNumField;
        
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private string contractNumField;
        
        /// <summary>
        /// danHaoField is a string, while iDanHaoField further down is an int. The two are separate
        /// members with separate wire elements and no code links them.
        /// </summary>
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private string danHaoField;
        
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private string danWeiField;
        
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private int dataReturnField;
        
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private decimal deductAccountField;
        
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private decimal deductWeightField;
        
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private decimal differFlowValueField;
        
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private decimal differWeightField;
        
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private string driverIDField;
        
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private string driverNameField;
        
        /// <summary>
        /// EndTime is a DateTime value, unlike the string-typed time members such as EnterTime and
        /// FirstTime. When the element is absent it stays at DateTime.MinValue rather than null, so
        /// code testing for "not set" must compare against MinValue.
        /// </summary>
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private System.DateTime endTimeField;
        
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private string enterPositionField;
        
        /// <summary>
        /// This time member is a plain string. Nothing in this type parses or validates it, so
        /// whatever format the peer sends is stored and returned unchanged.
        /// </summary>
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private string enterTimeField;
        
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private string evaluateField;
        
        /// <summary>
        /// Fields appear in ordinal name order, which is also the order DataContractSerializer uses
        /// for members without an explicit Order. fWDifferField sorts before firstFlowValueField
        /// because the second character 'W' (0x57) is lower than 'i' (0x69).
        /// </summary>
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private decimal fWDifferField;
        
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private decimal firstFlowValueField;
        
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private string firstTimeField;
        
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private decimal firstWeightField;
        
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private int gateProcessField;
        
        /// <summary>
        /// iDanHaoField precedes idField by the same ordinal rule: 'D' (0x44) sorts before 'd'
        /// (0x64) at the second character.
        /// </summary>
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private int iDanHaoField;
        
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private int idField;
        
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private decimal impurityAmountField;
        
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private string impurityDetailsField;
        
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private decimal impurityPercentField;
        
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private string invCodeField;
        
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private string invFreeInfoField;
        
        /// <summary>
        /// Boolean fields default to false, so an absent IsCard element reads as false and cannot
        /// be told apart from an explicit false.
        /// </summary>
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private bool isCardField;
        
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private bool isDeleteField;
        
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private bool isLabField;
        
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private bool isQPictureField;
        
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private bool isQueueField;
        
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private bool isSIPictureField;
        
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private bool isSOPictureField;
        
        /// <summary>
        /// The picture-flag fields come in plain, Out and St variants (isVPicture, isVPictureOut,
        /// isVPictureSt). Each is stored separately, and setting one does not touch the others.
        /// </summary>
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private bool isVPictureField;
        
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private bool isVPictureOutField;
        
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private bool isVPictureStField;
        
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private bool isVehicleField;
        
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private bool isVehicleOutField;
        
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private bool isVehicleStField;
        
        /// <summary>
        /// jWDifferField sorts ahead of jiHuaLiangField because 'W' (0x57) precedes 'i' (0x69) at
        /// the second character, the same rule that places FWDiffer first among the F members.
        /// </summary>
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private decimal jWDifferField;
        
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private decimal jiHuaLiangField;
        
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private decimal jieSuanLiangField;
        
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private string jieSuanRenField;
        
        /// <summary>
        /// JieSuanTime is a DateTime and defaults to DateTime.MinValue, while LabTime and the other
        /// string times nearby default to null.
        /// </summary>
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private System.DateTime jieSuanTimeField;
        
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private int labCountField;
        
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private string labManField;
        
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private int labResultField;
        
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private int labStatusField;
        
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private string labTimeField;
        
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private string lastStepField;
        
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private string leavePositionField;
        
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private string leaveTimeField;
        
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private string lisenceField;
        
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private string loadModeField;
        
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private string loaderField;
        
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private string loader2Field;
        
        /// <summary>
        /// The decimal fields from here on follow the same rules as the others: they default to 0m,
        /// and their setters use decimal equality, which ignores scale.
        /// </summary>
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private decimal miDuField;
        
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private decimal nagativePreciseField;
        
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private decimal netAmountField;
        
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private decimal netWeightField;
        
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private int operateStateField;
        
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private string operatorField;
        
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private decimal packWeightExtField;
        
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private string packWeightExtDetailsField;
        
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private decimal positivePreciseField;
        
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private int postTypeField;
        
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private int printCountField;
        
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private int productCodeField;
        
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private string productNameField;
        
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private string qianFengHaoField;
        
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private string qualityPicturePathField;
        
        /// <summary>
        /// queueLevelField and the other int fields default to 0 when absent, so 0 cannot be told
        /// apart from "not sent" without extra data.
        /// </summary>
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private int queueLevelField;
        
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private int rdRecordIndexField;
        
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private string remarkField;
        
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private string salesManField;
        
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private decimal sampleAmountField;
        
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private string sampleCodeField;
        
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private string samplerField;
        
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private decimal secondFlowValueField;
        
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private string secondTimeField;
        
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private decimal secondWeightField;
        
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private string settlePartField;
        
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private int settlePartIdField;
        
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private decimal shiJiLiangField;
        
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private decimal singlePriceField;
        
        /// <summary>
        /// The spare fields are ordered ordinally, not numerically: spare1, spare10 through
        /// spare19, spare2, spare20, then spare3 onward. For example, "spare10Field" comes before
        /// "spare2Field" because at the sixth character '1' sorts below '2'. The serialized element
        /// order follows the same sequence.
        /// </summary>
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private string spare1Field;
        
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private string spare10Field;
        
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private string spare11Field;
        
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private string spare12Field;
        
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private string spare13Field;
        
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private string spare14Field;
        
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private string spare15Field;
        
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private string spare16Field;
        
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private string spare17Field;
        
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private string spare18Field;
        
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private string spare19Field;
        
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private string spare2Field;
        
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private string spare20Field;
        
        /// <summary>
        /// Spare3 and Spare4 are ints and Spare5 through Spare8 are decimals, while the remaining
        /// spare members are strings. A caller must use the matching type for each slot.
        /// </summary>
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private int spare3Field;
        
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private int spare4Field;
        
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private decimal spare5Field;
        
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private decimal spare6Field;
        
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private decimal spare7Field;
        
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private decimal spare8Field;
        
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private string spare9Field;
        
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private decimal specsAmountField;
        
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private string specsDanWeiField;
        
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private string specsDescribeField;
        
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private string specsNameField;
        
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private decimal specsShellField;
        
        /// <summary>
        /// startTimeField, like endTimeField, is a DateTime value type, and an unset value reads as
        /// DateTime.MinValue.
        /// </summary>
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private System.DateTime startTimeField;
        
        /// <summary>
        /// stateField and statusField are separate ints with separate wire elements. Setting one
        /// changes neither the other nor any event raised for it.
        /// </summary>
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private int stateField;
        
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private int statusField;
        
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private string stepProcessField;
        
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private int stepUnitIndexField;
        
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private string stockInPicturePathField;
        
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private string stockOutPicturePathField;
        
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private string storeNameField;
        
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private string supercargoIDField;
        
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private string supercargoNameField;
        
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private string takeCardPositionField;
        
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private string takeCardTimeField;
        
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private int tankCodeField;
        
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private string taskPicturePathField;
        
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private int ticketTypeField;
        
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private decimal totalPriceField;
        
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private string truckSafeNameField;
        
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private string typeNameField;
        
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private int unionLabIndexField;
        
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private string unitNameField;
        
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private string valiFirstTimeField;
        
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private string valiSecondTimeField;
        
        /// <summary>
        /// The vehicle count, man, picture path, result, status and time fields each come in a
        /// plain, Out and St variant. Each variant is stored and serialized separately.
        /// </summary>
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private int vehicleCountField;
        
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private int vehicleCountOutField;
        
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private int vehicleCountStField;
        
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private string vehicleManField;
        
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private string vehicleManOutField;
        
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private string vehicleManStField;
        
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private string vehiclePicturePathField;
        
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private string vehiclePicturePathOutField;
        
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private string vehiclePicturePathStField;
        
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private int vehicleResultField;
        
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private int vehicleResultOutField;
        
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private int vehicleResultStField;
        
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private int vehicleStatusField;
        
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private int vehicleStatusOutField;
        
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private int vehicleStatusStField;
        
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private string vehicleTimeField;
        
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private string vehicleTimeOutField;
        
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private string vehicleTimeStField;
        
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private string weighManField;
        
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private int weightProcessField;
        
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private decimal wenDuField;
        
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private decimal xianQianLiangField;
        
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private string zhiDanRenField;
        
        /// <summary>
        /// zhiDanTimeField is the last field, in line with the ordinal ordering, and is a DateTime
        /// defaulting to MinValue like the other DateTime fields.
        /// </summary>
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private System.DateTime zhiDanTimeField;
        
        /// <summary>
        /// DataContractSerializer creates instances without running this constructor, and field
        /// initializers do not run either. Any setup placed here would happen only for instances
        /// created with new, not for deserialized ones.
        /// </summary>
        public Ticket() {
        }
        
        /// <summary>
        /// Browsable(false) hides this property from property grids. Unlike the data members, its
        /// setter stores the value with no change check and raises no PropertyChanged, because the
        /// serializer assigns it during deserialization rather than a user.
        /// </summary>
        [global::System.ComponentModel.BrowsableAttribute(false)]
        public global::System.Runtime.Serialization.ExtensionDataObject ExtensionData {
            // Returns null until a deserialization has stored unmapped elements or a caller has
            // assigned an object.
            get {
                return this.extensionDataField;
            }
            set {
                this.extensionDataField = value;
            }
        }
        
        /// <summary>
        /// DataMember without Name, Order or IsRequired makes the element name equal to the
        /// property name, places the element in ordinal name order, and lets a missing element
        /// leave the backing field at its default. Renaming the property therefore changes both the
        /// wire name and its position. A peer sending the old name would then have the value routed
        /// into ExtensionData instead.
        /// </summary>
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public int AccountType {
            // The getter returns the stored int directly, with no computation or fallback.
            get {
                return this.accountTypeField;
            }
            set {
                // Value-type members compare with Equals, so assigning the value already stored
                // does nothing. For example, if AccountType is 3 and 3 is assigned again, neither
                // the store nor RaisePropertyChanged runs. Assigning 4 stores it and raises
                // "AccountType".
                if ((this.accountTypeField.Equals(value) != true)) {
                    // The field is assigned before the event is raised, so a handler that reads
                    // AccountType sees the new value.
                    this.accountTypeField = value;
                    // The name passed here must match the property name exactly. Binding clients
                    // match on this string, and a mismatch after a rename leaves them without
                    // updates.
                    this.RaisePropertyChanged("AccountType");
                }
            }
        }
        
        /// <summary>
        /// Appraisee is the first reference-typed member. Its setter compares by reference rather
        /// than by text, as the next check shows.
        /// </summary>
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public string Appraisee {
            get {
                return this.appraiseeField;
            }
            set {
                // String members compare with object.ReferenceEquals, not by content. Assigning
                // null when the field is already null raises nothing. Assigning a different string
                // instance with the same text, such as one built at run time, stores it and still
                // raises "Appraisee".
                if ((object.ReferenceEquals(this.appraiseeField, value) != true)) {
                    this.appraiseeField = value;
                    this.RaisePropertyChanged("Appraisee");
                }
            }
        }
        
        /// <summary>
        /// During deserialization the serializer assigns through these setters. The change check
        /// and event therefore run, but a freshly created instance has no subscribers, so nothing
        /// is notified.
        /// </summary>
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public decimal AssistActualAccount {
            get {
                return this.assistActualAccountField;
            }
            set {
                // Decimal Equals compares numeric value and ignores scale. If 1.0m is stored and
                // 1.00m is assigned, they are equal, so the field keeps 1.0m and no event fires;
                // the stored scale then controls how the value later prints.
                if ((this.assistActualAccountField.Equals(value) != true)) {
                    this.assistActualAccountField = value;
                    this.RaisePropertyChanged("AssistActualAccount");
                }
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public decimal AssistPlanAccount {
            get {
                return this.assistPlanAccountField;
            }
            set {
                if ((this.assistPlanAccountField.Equals(value) != true)) {
                    this.assistPlanAccountField = value;
                    this.RaisePropertyChanged("AssistPlanAccount");
                }
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public string AssistWei {
            get {
                return this.assistWeiField;
            }
            set {
                if ((object.ReferenceEquals(this.assistWeiField, value) != true)) {
                    this.assistWeiField = value;
                    this.RaisePropertyChanged("AssistWei");
                }
            }
        }
        
        /// <summary>
        /// An int setter has no range checks, so negative or very large values are stored as given.
        /// </summary>
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public int BatchNum {
            get {
                return this.batchNumField;
            }
            set {
                if ((this.batchNumField.Equals(value) != true)) {
                    this.batchNumField = value;
                    this.RaisePropertyChanged("BatchNum");
                }
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public string BatchStock {
            get {
                return this.batchStockField;
            }
            set {
                if ((object.ReferenceEquals(this.batchStockField, value) != true)) {
                    this.batchStockField = value;
                    this.RaisePropertyChanged("BatchStock");
                }
            }
        }
        
        /// <summary>
        /// The getter returns the raw int. This type gives no meaning to particular values; any
        /// interpretation belongs to callers.
        /// </summary>
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public int BdState {
            get {
                return this.bdStateField;
            }
            set {
                if ((this.bdStateField.Equals(value) != true)) {
                    this.bdStateField = value;
                    this.RaisePropertyChanged("BdState");
                }
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public int BusinessType {
            get {
                return this.businessTypeField;
            }
            set {
                if ((this.businessTypeField.Equals(value) != true)) {
                    this.businessTypeField = value;
                    this.RaisePropertyChanged("BusinessType");
                }
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public int CangNum {
            get {
                return this.cangNumField;
            }
            set {
                if ((this.cangNumField.Equals(value) != true)) {
                    this.cangNumField = value;
                    this.RaisePropertyChanged("CangNum");
                }
            }
        }
        
        /// <summary>
        /// CardNum is stored exactly as given, including null, empty or whitespace strings, since
        /// the setter performs no trimming or validation.
        /// </summary>
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public string CardNum {
            get {
                return this.cardNumField;
            }
            set {
                if ((object.ReferenceEquals(this.cardNumField, value) != true)) {
                    this.cardNumField = value;
                    this.RaisePropertyChanged("CardNum");
                }
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public string Carrier {
            get {
                return this.carrierField;
            }
            set {
                if ((object.ReferenceEquals(this.carrierField, value) != true)) {
                    this.carrierField = value;
                    this.RaisePropertyChanged("Carrier");
                }
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public string Cause {
            get {
                return this.causeField;
            }
            set {
                if ((object.ReferenceEquals(this.causeField, value) != true)) {
                    this.causeField = value;
                    this.RaisePropertyChanged("Cause");
                }
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public string ClientPart {
            get {
                return this.clientPartField;
            }
            set {
                if ((object.ReferenceEquals(this.clientPartField, value) != true)) {
                    this.clientPartField = value;
                    this.RaisePropertyChanged("ClientPart");
                }
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public int ClientPartId {
            get {
                return this.clientPartIdField;
            }
            set {
                if ((this.clientPartIdField.Equals(value) != true)) {
                    this.clientPartIdField = value;
                    this.RaisePropertyChanged("ClientPartId");
                }
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public string CoachNum {
            get {
                return this.coachNumField;
            }
            set {
                if ((object.ReferenceEquals(this.coachNumField, value) != true)) {
                    this.coachNumField = value;
                    this.RaisePropertyChanged("CoachNum");
                }
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public string ContainerNum {
            get {
                return this.containerNumField;
            }
            set {
                if ((object.ReferenceEquals(this.containerNumField, value) != true)) {
                    this.containerNumField = value;
                    this.RaisePropertyChanged("ContainerNum");
                }
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public string ContractNum {
            get {
                return this.contractNumField;
            }
            set {
                if ((object.ReferenceEquals(this.contractNumField, value) != true)) {
                    this.contractNumField = value;
                    this.RaisePropertyChanged("ContractNum");
                }
            }
        }
        
        /// <summary>
        /// DanHao and IDanHao are distinct members of different types. Setting one raises only its
        /// own name and leaves the other unchanged.
        /// </summary>
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public string DanHao {
            get {
                return this.danHaoField;
            }
            set {
                if ((object.ReferenceEquals(this.danHaoField, value) != true)) {
                    this.danHaoField = value;
                    this.RaisePropertyChanged("DanHao");
                }
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public string DanWei {
            get {
                return this.danWeiField;
            }
            set {
                if ((object.ReferenceEquals(this.danWeiField, value) != true)) {
                    this.danWeiField = value;
                    this.RaisePropertyChanged("DanWei");
                }
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public int DataReturn {
            get {
                return this.dataReturnField;
            }
            set {
                if ((this.dataReturnField.Equals(value) != true)) {
                    this.dataReturnField = value;
                    this.RaisePropertyChanged("DataReturn");
                }
            }
        }
        
        /// <summary>
        /// Decimal members such as DeductAccount and DeductWeight are stored independently. Nothing
        /// here recomputes one from another when either changes.
        /// </summary>
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public decimal DeductAccount {
            get {
                return this.deductAccountField;
            }
            set {
                if ((this.deductAccountField.Equals(value) != true)) {
                    this.deductAccountField = value;
                    this.RaisePropertyChanged("DeductAccount");
                }
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public decimal DeductWeight {
            get {
                return this.deductWeightField;
            }
            set {
                if ((this.deductWeightField.Equals(value) != true)) {
                    this.deductWeightField = value;
                    this.RaisePropertyChanged("DeductWeight");
                }
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public decimal DifferFlowValue {
            get {
                return this.differFlowValueField;
            }
            set {
                if ((this.differFlowValueField.Equals(value) != true)) {
                    this.differFlowValueField = value;
                    this.RaisePropertyChanged("DifferFlowValue");
                }
            }
        }
        
        /// <summary>
        /// DifferWeight is not derived from FirstWeight and SecondWeight in this type. It holds
        /// whatever value was last assigned or deserialized.
        /// </summary>
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public decimal DifferWeight {
            get {
                return this.differWeightField;
            }
            set {
                if ((this.differWeightField.Equals(value) != true)) {
                    this.differWeightField = value;
                    this.RaisePropertyChanged("DifferWeight");
                }
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public string DriverID {
            get {
                return this.driverIDField;
            }
            set {
                if ((object.ReferenceEquals(this.driverIDField, value) != true)) {
                    this.driverIDField = value;
                    this.RaisePropertyChanged("DriverID");
                }
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public string DriverName {
            get {
                return this.driverNameField;
            }
            set {
                if ((object.ReferenceEquals(this.driverNameField, value) != true)) {
                    this.driverNameField = value;
                    this.RaisePropertyChanged("DriverName");
                }
            }
        }
        
        /// <summary>
        /// EndTime uses DateTime as a value type with Equals semantics, shown in its setter below.
        /// </summary>
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public System.DateTime EndTime {
            get {
                return this.endTimeField;
            }
            set {
                // DateTime.Equals compares ticks only and ignores Kind. Assigning a value with the
                // same ticks but a different Kind, such as Utc in place of Local, counts as equal,
                // so the old Kind is kept and no event fires.
                if ((this.endTimeField.Equals(value) != true)) {
                    this.endTimeField = value;
                    this.RaisePropertyChanged("EndTime");
                }
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public string EnterPosition {
            get {
                return this.enterPositionField;
            }
            set {
                if ((object.ReferenceEquals(this.enterPositionField, value) != true)) {
                    this.enterPositionField = value;
                    this.RaisePropertyChanged("EnterPosition");
                }
            }
        }
        
        /// <summary>
        /// EnterTime is string-typed, so the setter's reference check applies. Assigning an
        /// identical string built elsewhere still raises a change notification.
        /// </summary>
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public string EnterTime {
            get {
                return this.enterTimeField;
            }
            set {
                if ((object.ReferenceEquals(this.enterTimeField, value) != true)) {
                    this.enterTimeField = value;
                    this.RaisePropertyChanged("EnterTime");
                }
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public string Evaluate {
            get {
                return this.evaluateField;
            }
            set {
                if ((object.ReferenceEquals(this.evaluateField, value) != true)) {
                    this.evaluateField = value;
                    this.RaisePropertyChanged("Evaluate");
                }
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public decimal FWDiffer {
            get {
                return this.fWDifferField;
            }
            set {
                if ((this.fWDifferField.Equals(value) != true)) {
                    this.fWDifferField = value;
                    this.RaisePropertyChanged("FWDiffer");
                }
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public decimal FirstFlowValue {
            get {
                return this.firstFlowValueField;
            }
            set {
                if ((this.firstFlowValueField.Equals(value) != true)) {
                    this.firstFlowValueField = value;
                    this.RaisePropertyChanged("FirstFlowValue");
                }
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public string FirstTime {
            get {
                return this.firstTimeField;
            }
            set {
                if ((object.ReferenceEquals(this.firstTimeField, value) != true)) {
                    this.firstTimeField = value;
                    this.RaisePropertyChanged("FirstTime");
                }
            }
        }
        
        /// <summary>
        /// FirstWeight and SecondWeight are plain stored decimals. No property here computes a net
        /// figure from them, and NetWeight must be set separately.
        /// </summary>
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public decimal FirstWeight {
            get {
                return this.firstWeightField;
            }
            set {
                if ((this.firstWeightField.Equals(value) != true)) {
                    this.firstWeightField = value;
                    this.RaisePropertyChanged("FirstWeight");
                }
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public int GateProcess {
            get {
                return this.gateProcessField;
            }
            set {
                if ((this.gateProcessField.Equals(value) != true)) {
                    this.gateProcessField = value;
                    this.RaisePropertyChanged("GateProcess");
                }
            }
        }
        
        /// <summary>
        /// IDanHao sorts before Id on the wire because 'D' (0x44) is lower than 'd' (0x64). A peer
        /// that emits these two elements in the other order would see one of them treated as
        /// unknown.
        /// </summary>
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public int IDanHao {
            get {
                return this.iDanHaoField;
            }
            set {
                if ((this.iDanHaoField.Equals(value) != true)) {
                    this.iDanHaoField = value;
                    this.RaisePropertyChanged("IDanHao");
                }
            }
        }
        
        /// <summary>
        /// Id is an int defaulting to 0. A deserialized ticket without an Id element therefore
        /// reports 0 rather than failing.
        /// </summary>
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public int Id {
            get {
                return this.idField;
            }
            set {
                if ((this.idField.Equals(value) != true)) {
                    this.idField = value;
                    this.RaisePropertyChanged("Id");
                }
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public decimal ImpurityAmount {
            get {
                return this.impurityAmountField;
            }
            set {
                if ((this.impurityAmountField.Equals(value) != true)) {
                    this.impurityAmountField = value;
                    this.RaisePropertyChanged("ImpurityAmount");
                }
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public string ImpurityDetails {
            get {
                return this.impurityDetailsField;
            }
            set {
                if ((object.ReferenceEquals(this.impurityDetailsField, value) != true)) {
                    this.impurityDetailsField = value;
                    this.RaisePropertyChanged("ImpurityDetails");
                }
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public decimal ImpurityPercent {
            get {
                return this.impurityPercentField;
            }
            set {
                if ((this.impurityPercentField.Equals(value) != true)) {
                    this.impurityPercentField = value;
                    this.RaisePropertyChanged("ImpurityPercent");
                }
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public string InvCode {
            get {
                return this.invCodeField;
            }
            set {
                if ((object.ReferenceEquals(this.invCodeField, value) != true)) {
                    this.invCodeField = value;
                    this.RaisePropertyChanged("InvCode");
                }
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public string InvFreeInfo {
            get {
                return this.invFreeInfoField;
            }
            set {
                if ((object.ReferenceEquals(this.invFreeInfoField, value) != true)) {
                    this.invFreeInfoField = value;
                    this.RaisePropertyChanged("InvFreeInfo");
                }
            }
        }
        
        /// <summary>
        /// The bool setters follow the same Equals check, so toggling raises an event each time but
        /// repeating the same value raises none.
        /// </summary>
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public bool IsCard {
            get {
                return this.isCardField;
            }
            set {
                if ((this.isCardField.Equals(value) != true)) {
                    this.isCardField = value;
                    this.RaisePropertyChanged("IsCard");
                }
            }
        }
        
        /// <summary>
        /// IsDelete is only a stored flag. Setting it removes nothing and affects no other member
        /// of this type.
        /// </summary>
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public bool IsDelete {
            get {
                return this.isDeleteField;
            }
            set {
                if ((this.isDeleteField.Equals(value) != true)) {
                    this.isDeleteField = value;
                    this.RaisePropertyChanged("IsDelete");
                }
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public bool IsLab {
            get {
                return this.isLabField;
            }
            set {
                if ((this.isLabField.Equals(value) != true)) {
                    this.isLabField = value;
                    this.RaisePropertyChanged("IsLab");
                }
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public bool IsQPicture {
            get {
                return this.isQPictureField;
            }
            set {
                if ((this.isQPictureField.Equals(value) != true)) {
                    this.isQPictureField = value;
                    this.RaisePropertyChanged("IsQPicture");
                }
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public bool IsQueue {
            get {
                return this.isQueueField;
            }
            set {
                if ((this.isQueueField.Equals(value) != true)) {
                    this.isQueueField = value;
                    this.RaisePropertyChanged("IsQueue");
                }
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public bool IsSIPicture {
            get {
                return this.isSIPictureField;
            }
            set {
                if ((this.isSIPictureField.Equals(value) != true)) {
                    this.isSIPictureField = value;
                    this.RaisePropertyChanged("IsSIPicture");
                }
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public bool IsSOPicture {
            get {
                return this.isSOPictureField;
            }
            set {
                if ((this.isSOPictureField.Equals(value) != true)) {
                    this.isSOPictureField = value;
                    this.RaisePropertyChanged("IsSOPicture");
                }
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public bool IsVPicture {
            get {
                return this.isVPictureField;
            }
            set {
                if ((this.isVPictureField.Equals(value) != true)) {
                    this.isVPictureField = value;
                    this.RaisePropertyChanged("IsVPicture");
                }
            }
        }
        
        /// <summary>
        /// The Out and St variants of the picture flag raise their own property names, so a
        /// listener watching "IsVPicture" is not notified when IsVPictureOut changes.
        /// </summary>
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public bool IsVPictureOut {
            get {
                return this.isVPictureOutField;
            }
            set {
                if ((this.isVPictureOutField.Equals(value) != true)) {
                    this.isVPictureOutField = value;
                    this.RaisePropertyChanged("IsVPictureOut");
                }
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public bool IsVPictureSt {
            get {
                return this.isVPictureStField;
            }
            set {
                if ((this.isVPictureStField.Equals(value) != true)) {
                    this.isVPictureStField = value;
                    this.RaisePropertyChanged("IsVPictureSt");
                }
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public bool IsVehicle {
            get {
                return this.isVehicleField;
            }
            set {
                if ((this.isVehicleField.Equals(value) != true)) {
                    this.isVehicleField = value;
                    this.RaisePropertyChanged("IsVehicle");
                }
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public bool IsVehicleOut {
            get {
                return this.isVehicleOutField;
            }
            set {
                if ((this.isVehicleOutField.Equals(value) != true)) {
                    this.isVehicleOutField = value;
                    this.RaisePropertyChanged("IsVehicleOut");
                }
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public bool IsVehicleSt {
            get {
                return this.isVehicleStField;
            }
            set {
                if ((this.isVehicleStField.Equals(value) != true)) {
                    this.isVehicleStField = value;
                    this.RaisePropertyChanged("IsVehicleSt");
                }
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public decimal JWDiffer {
            get {
                return this.jWDifferField;
            }
            set {
                if ((this.jWDifferField.Equals(value) != true)) {
                    this.jWDifferField = value;
                    this.RaisePropertyChanged("JWDiffer");
                }
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public decimal JiHuaLiang {
            get {
                return this.jiHuaLiangField;
            }
            set {
                if ((this.jiHuaLiangField.Equals(value) != true)) {
                    this.jiHuaLiangField = value;
                    this.RaisePropertyChanged("JiHuaLiang");
                }
            }
        }
        
        /// <summary>
        /// JieSuanLiang is independent of JiHuaLiang, ShiJiLiang and XianQianLiang. Each holds its
        /// own assigned decimal.
        /// </summary>
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public decimal JieSuanLiang {
            get {
                return this.jieSuanLiangField;
            }
            set {
                if ((this.jieSuanLiangField.Equals(value) != true)) {
                    this.jieSuanLiangField = value;
                    this.RaisePropertyChanged("JieSuanLiang");
                }
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public string JieSuanRen {
            get {
                return this.jieSuanRenField;
            }
            set {
                if ((object.ReferenceEquals(this.jieSuanRenField, value) != true)) {
                    this.jieSuanRenField = value;
                    this.RaisePropertyChanged("JieSuanRen");
                }
            }
        }
        
        /// <summary>
        /// JieSuanTime follows the DateTime rule: only a change in ticks counts as a change, so
        /// Kind alone never triggers the event.
        /// </summary>
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public System.DateTime JieSuanTime {
            get {
                return this.jieSuanTimeField;
            }
            set {
                if ((this.jieSuanTimeField.Equals(value) != true)) {
                    this.jieSuanTimeField = value;
                    this.RaisePropertyChanged("JieSuanTime");
                }
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public int LabCount {
            get {
                return this.labCountField;
            }
            set {
                if ((this.labCountField.Equals(value) != true)) {
                    this.labCountField = value;
                    this.RaisePropertyChanged("LabCount");
                }
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public string LabMan {
            get {
                return this.labManField;
            }
            set {
                if ((object.ReferenceEquals(this.labManField, value) != true)) {
                    this.labManField = value;
                    this.RaisePropertyChanged("LabMan");
                }
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public int LabResult {
            get {
                return this.labResultField;
            }
            set {
                if ((this.labResultField.Equals(value) != true)) {
                    this.labResultField = value;
                    this.RaisePropertyChanged("LabResult");
                }
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public int LabStatus {
            get {
                return this.labStatusField;
            }
            set {
                if ((this.labStatusField.Equals(value) != true)) {
                    this.labStatusField = value;
                    this.RaisePropertyChanged("LabStatus");
                }
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public string LabTime {
            get {
                return this.labTimeField;
            }
            set {
                if ((object.ReferenceEquals(this.labTimeField, value) != true)) {
                    this.labTimeField = value;
                    this.RaisePropertyChanged("LabTime");
                }
            }
        }
        
        /// <summary>
        /// LastStep and StepProcess are independent strings. Setting one does not update the other.
        /// </summary>
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public string LastStep {
            get {
                return this.lastStepField;
            }
            set {
                if ((object.ReferenceEquals(this.lastStepField, value) != true)) {
                    this.lastStepField = value;
                    this.RaisePropertyChanged("LastStep");
                }
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public string LeavePosition {
            get {
                return this.leavePositionField;
            }
            set {
                if ((object.ReferenceEquals(this.leavePositionField, value) != true)) {
                    this.leavePositionField = value;
                    this.RaisePropertyChanged("LeavePosition");
                }
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public string LeaveTime {
            get {
                return this.leaveTimeField;
            }
            set {
                if ((object.ReferenceEquals(this.leaveTimeField, value) != true)) {
                    this.leaveTimeField = value;
                    this.RaisePropertyChanged("LeaveTime");
                }
            }
        }
        
        /// <summary>
        /// The property name is spelled Lisence, and that exact spelling is the wire element name.
        /// Correcting it would change the contract seen by peers.
        /// </summary>
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public string Lisence {
            get {
                return this.lisenceField;
            }
            set {
                if ((object.ReferenceEquals(this.lisenceField, value) != true)) {
                    this.lisenceField = value;
                    this.RaisePropertyChanged("Lisence");
                }
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public string LoadMode {
            get {
                return this.loadModeField;
            }
            set {
                if ((object.ReferenceEquals(this.loadModeField, value) != true)) {
                    this.loadModeField = value;
                    this.RaisePropertyChanged("LoadMode");
                }
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public string Loader {
            get {
                return this.loaderField;
            }
            set {
                if ((object.ReferenceEquals(this.loaderField, value) != true)) {
                    this.loaderField = value;
                    this.RaisePropertyChanged("Loader");
                }
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public string Loader2 {
            get {
                return this.loader2Field;
            }
            set {
                if ((object.ReferenceEquals(this.loader2Field, value) != true)) {
                    this.loader2Field = value;
                    this.RaisePropertyChanged("Loader2");
                }
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public decimal MiDu {
            get {
                return this.miDuField;
            }
            set {
                if ((this.miDuField.Equals(value) != true)) {
                    this.miDuField = value;
                    this.RaisePropertyChanged("MiDu");
                }
            }
        }
        
        /// <summary>
        /// The property name is spelled NagativePrecise, and both the element name and the event
        /// name use that spelling. Bindings and peers must match it exactly.
        /// </summary>
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public decimal NagativePrecise {
            get {
                return this.nagativePreciseField;
            }
            set {
                if ((this.nagativePreciseField.Equals(value) != true)) {
                    this.nagativePreciseField = value;
                    this.RaisePropertyChanged("NagativePrecise");
                }
            }
        }
        
        /// <summary>
        /// NetAmount and NetWeight are distinct decimals with no derivation between them in this
        /// type.
        /// </summary>
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public decimal NetAmount {
            get {
                return this.netAmountField;
            }
            set {
                if ((this.netAmountField.Equals(value) != true)) {
                    this.netAmountField = value;
                    this.RaisePropertyChanged("NetAmount");
                }
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public decimal NetWeight {
            get {
                return this.netWeightField;
            }
            set {
                if ((this.netWeightField.Equals(value) != true)) {
                    this.netWeightField = value;
                    this.RaisePropertyChanged("NetWeight");
                }
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public int OperateState {
            get {
                return this.operateStateField;
            }
            set {
                if ((this.operateStateField.Equals(value) != true)) {
                    this.operateStateField = value;
                    this.RaisePropertyChanged("OperateState");
                }
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public string Operator {
            get {
                return this.operatorField;
            }
            set {
                if ((object.ReferenceEquals(this.operatorField, value) != true)) {
                    this.operatorField = value;
                    this.RaisePropertyChanged("Operator");
                }
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public decimal PackWeightExt {
            get {
                return this.packWeightExtField;
            }
            set {
                if ((this.packWeightExtField.Equals(value) != true)) {
                    this.packWeightExtField = value;
                    this.RaisePropertyChanged("PackWeightExt");
                }
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public string PackWeightExtDetails {
            get {
                return this.packWeightExtDetailsField;
            }
            set {
                if ((object.ReferenceEquals(this.packWeightExtDetailsField, value) != true)) {
                    this.packWeightExtDetailsField = value;
                    this.RaisePropertyChanged("PackWeightExtDetails");
                }
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public decimal PositivePrecise {
            get {
                return this.positivePreciseField;
            }
            set {
                if ((this.positivePreciseField.Equals(value) != true)) {
                    this.positivePreciseField = value;
                    this.RaisePropertyChanged("PositivePrecise");
                }
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public int PostType {
            get {
                return this.postTypeField;
            }
            set {
                if ((this.postTypeField.Equals(value) != true)) {
                    this.postTypeField = value;
                    this.RaisePropertyChanged("PostType");
                }
            }
        }
        
        /// <summary>
        /// PrintCount is a plain int with no increment helper. Callers read, add and assign it
        /// themselves, and two writers doing so concurrently are not coordinated by this type.
        /// </summary>
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public int PrintCount {
            get {
                return this.printCountField;
            }
            set {
                if ((this.printCountField.Equals(value) != true)) {
                    this.printCountField = value;
                    this.RaisePropertyChanged("PrintCount");
                }
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public int ProductCode {
            get {
                return this.productCodeField;
            }
            set {
                if ((this.productCodeField.Equals(value) != true)) {
                    this.productCodeField = value;
                    this.RaisePropertyChanged("ProductCode");
                }
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public string ProductName {
            get {
                return this.productNameField;
            }
            set {
                if ((object.ReferenceEquals(this.productNameField, value) != true)) {
                    this.productNameField = value;
                    this.RaisePropertyChanged("ProductName");
                }
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public string QianFengHao {
            get {
                return this.qianFengHaoField;
            }
            set {
                if ((object.ReferenceEquals(this.qianFengHaoField, value) != true)) {
                    this.qianFengHaoField = value;
                    this.RaisePropertyChanged("QianFengHao");
                }
            }
        }
        
        /// <summary>
        /// The picture-path members are plain strings. Nothing here checks that a path exists or is
        /// well formed.
        /// </summary>
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public string QualityPicturePath {
            get {
                return this.qualityPicturePathField;
            }
            set {
                if ((object.ReferenceEquals(this.qualityPicturePathField, value) != true)) {
                    this.qualityPicturePathField = value;
                    this.RaisePropertyChanged("QualityPicturePath");
                }
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public int QueueLevel {
            get {
                return this.queueLevelField;
            }
            set {
                if ((this.queueLevelField.Equals(value) != true)) {
                    this.queueLevelField = value;
                    this.RaisePropertyChanged("QueueLevel");
                }
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public int RdRecordIndex {
            get {
                return this.rdRecordIndexField;
            }
            set {
                if ((this.rdRecordIndexField.Equals(value) != true)) {
                    this.rdRecordIndexField = value;
                    this.RaisePropertyChanged("RdRecordIndex");
                }
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public string Remark {
            get {
                return this.remarkField;
            }
            set {
                if ((object.ReferenceEquals(this.remarkField, value) != true)) {
                    this.remarkField = value;
                    this.RaisePropertyChanged("Remark");
                }
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public string SalesMan {
            get {
                return this.salesManField;
            }
            set {
                if ((object.ReferenceEquals(this.salesManField, value) != true)) {
                    this.salesManField = value;
                    this.RaisePropertyChanged("SalesMan");
                }
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public decimal SampleAmount {
            get {
                return this.sampleAmountField;
            }
            set {
                if ((this.sampleAmountField.Equals(value) != true)) {
                    this.sampleAmountField = value;
                    this.RaisePropertyChanged("SampleAmount");
                }
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public string SampleCode {
            get {
                return this.sampleCodeField;
            }
            set {
                if ((object.ReferenceEquals(this.sampleCodeField, value) != true)) {
                    this.sampleCodeField = value;
                    this.RaisePropertyChanged("SampleCode");
                }
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public string Sampler {
            get {
                return this.samplerField;
            }
            set {
                if ((object.ReferenceEquals(this.samplerField, value) != true)) {
                    this.samplerField = value;
                    this.RaisePropertyChanged("Sampler");
                }
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public decimal SecondFlowValue {
            get {
                return this.secondFlowValueField;
            }
            set {
                if ((this.secondFlowValueField.Equals(value) != true)) {
                    this.secondFlowValueField = value;
                    this.RaisePropertyChanged("SecondFlowValue");
                }
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public string SecondTime {
            get {
                return this.secondTimeField;
            }
            set {
                if ((object.ReferenceEquals(this.secondTimeField, value) != true)) {
                    this.secondTimeField = value;
                    this.RaisePropertyChanged("SecondTime");
                }
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public decimal SecondWeight {
            get {
                return this.secondWeightField;
            }
            set {
                if ((this.secondWeightField.Equals(value) != true)) {
                    this.secondWeightField = value;
                    this.RaisePropertyChanged("SecondWeight");
                }
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public string SettlePart {
            get {
                return this.settlePartField;
            }
            set {
                if ((object.ReferenceEquals(this.settlePartField, value) != true)) {
                    this.settlePartField = value;
                    this.RaisePropertyChanged("SettlePart");
                }
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public int SettlePartId {
            get {
                return this.settlePartIdField;
            }
            set {
                if ((this.settlePartIdField.Equals(value) != true)) {
                    this.settlePartIdField = value;
                    this.RaisePropertyChanged("SettlePartId");
                }
            }
        }
        
        /// <summary>
        /// ShiJiLiang follows the decimal rule: assigning an equal value with a different scale,
        /// for example 5.000m over 5m, is ignored.
        /// </summary>
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public decimal ShiJiLiang {
            get {
                return this.shiJiLiangField;
            }
            set {
                if ((this.shiJiLiangField.Equals(value) != true)) {
                    this.shiJiLiangField = value;
                    this.RaisePropertyChanged("ShiJiLiang");
                }
            }
        }
        
        /// <summary>
        /// SinglePrice and TotalPrice are stored separately. TotalPrice is not recalculated when
        /// SinglePrice or a quantity changes.
        /// </summary>
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public decimal SinglePrice {
            get {
                return this.singlePriceField;
            }
            set {
                if ((this.singlePriceField.Equals(value) != true)) {
                    this.singlePriceField = value;
                    this.RaisePropertyChanged("SinglePrice");
                }
            }
        }
        
        /// <summary>
        /// Spare1 raises "Spare1". Each spare member raises only its own name, so the spare slots
        /// never notify one another.
        /// </summary>
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public string Spare1 {
            get {
                return this.spare1Field;
            }
            set {
                if ((object.ReferenceEquals(this.spare1Field, value) != true)) {
                    this.spare1Field = value;
                    this.RaisePropertyChanged("Spare1");
                }
            }
        }
        
        /// <summary>
        /// Spare10 sits between Spare1 and Spare11 in declaration and on the wire, following the
        /// ordinal order shown with the fields.
        /// </summary>
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public string Spare10 {
            get {
                return this.spare10Field;
            }
            set {
                if ((object.ReferenceEquals(this.spare10Field, value) != true)) {
                    this.spare10Field = value;
                    this.RaisePropertyChanged("Spare10");
                }
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public string Spare11 {
            get {
                return this.spare11Field;
            }
            set {
                if ((object.ReferenceEquals(this.spare11Field, value) != true)) {
                    this.spare11Field = value;
                    this.RaisePropertyChanged("Spare11");
                }
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public string Spare12 {
            get {
                return this.spare12Field;
            }
            set {
                if ((object.ReferenceEquals(this.spare12Field, value) != true)) {
                    this.spare12Field = value;
                    this.RaisePropertyChanged("Spare12");
                }
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public string Spare13 {
            get {
                return this.spare13Field;
            }
            set {
                if ((object.ReferenceEquals(this.spare13Field, value) != true)) {
                    this.spare13Field = value;
                    this.RaisePropertyChanged("Spare13");
                }
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public string Spare14 {
            get {
                return this.spare14Field;
            }
            set {
                if ((object.ReferenceEquals(this.spare14Field, value) != true)) {
                    this.spare14Field = value;
                    this.RaisePropertyChanged("Spare14");
                }
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public string Spare15 {
            get {
                return this.spare15Field;
            }
            set {
                if ((object.ReferenceEquals(this.spare15Field, value) != true)) {
                    this.spare15Field = value;
                    this.RaisePropertyChanged("Spare15");
                }
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public string Spare16 {
            get {
                return this.spare16Field;
            }
            set {
                if ((object.ReferenceEquals(this.spare16Field, value) != true)) {
                    this.spare16Field = value;
                    this.RaisePropertyChanged("Spare16");
                }
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public string Spare17 {
            get {
                return this.spare17Field;
            }
            set {
                if ((object.ReferenceEquals(this.spare17Field, value) != true)) {
                    this.spare17Field = value;
                    this.RaisePropertyChanged("Spare17");
                }
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public string Spare18 {
            get {
                return this.spare18Field;
            }
            set {
                if ((object.ReferenceEquals(this.spare18Field, value) != true)) {
                    this.spare18Field = value;
                    this.RaisePropertyChanged("Spare18");
                }
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public string Spare19 {
            get {
                return this.spare19Field;
            }
            set {
                if ((object.ReferenceEquals(this.spare19Field, value) != true)) {
                    this.spare19Field = value;
                    this.RaisePropertyChanged("Spare19");
                }
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public string Spare2 {
            get {
                return this.spare2Field;
            }
            set {
                if ((object.ReferenceEquals(this.spare2Field, value) != true)) {
                    this.spare2Field = value;
                    this.RaisePropertyChanged("Spare2");
                }
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public string Spare20 {
            get {
                return this.spare20Field;
            }
            set {
                if ((object.ReferenceEquals(this.spare20Field, value) != true)) {
                    this.spare20Field = value;
                    this.RaisePropertyChanged("Spare20");
                }
            }
        }
        
        /// <summary>
        /// Spare3 is an int slot. Assigning it uses the value-type Equals check, not the reference
        /// check used by the string spares.
        /// </summary>
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public int Spare3 {
            get {
                return this.spare3Field;
            }
            set {
                if ((this.spare3Field.Equals(value) != true)) {
                    this.spare3Field = value;
                    this.RaisePropertyChanged("Spare3");
                }
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public int Spare4 {
            get {
                return this.spare4Field;
            }
            set {
                if ((this.spare4Field.Equals(value) != true)) {
                    this.spare4Field = value;
                    this.RaisePropertyChanged("Spare4");
                }
            }
        }
        
        /// <summary>
        /// Spare5 through Spare8 are decimal slots and follow the scale-insensitive decimal
        /// comparison.
        /// </summary>
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public decimal Spare5 {
            get {
                return this.spare5Field;
            }
            set {
                if ((this.spare5Field.Equals(value) != true)) {
                    this.spare5Field = value;
                    this.RaisePropertyChanged("Spare5");
                }
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public decimal Spare6 {
            get {
                return this.spare6Field;
            }
            set {
                if ((this.spare6Field.Equals(value) != true)) {
                    this.spare6Field = value;
                    this.RaisePropertyChanged("Spare6");
                }
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public decimal Spare7 {
            get {
                return this.spare7Field;
            }
            set {
                if ((this.spare7Field.Equals(value) != true)) {
                    this.spare7Field = value;
                    this.RaisePropertyChanged("Spare7");
                }
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public decimal Spare8 {
            get {
                return this.spare8Field;
            }
            set {
                if ((this.spare8Field.Equals(value) != true)) {
                    this.spare8Field = value;
                    this.RaisePropertyChanged("Spare8");
                }
            }
        }
        
        /// <summary>
        /// Spare9 is the last spare and a string, placed after Spare8 by ordinal order. A null
        /// value is stored and returned as null.
        /// </summary>
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public string Spare9 {
            get {
                return this.spare9Field;
            }
            set {
                if ((object.ReferenceEquals(this.spare9Field, value) != true)) {
                    this.spare9Field = value;
                    this.RaisePropertyChanged("Spare9");
                }
            }
        }
        
        /// <summary>
        /// SpecsAmount and SpecsShell are decimals, while SpecsDanWei, SpecsDescribe and SpecsName
        /// are strings. Each is stored independently.
        /// </summary>
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public decimal SpecsAmount {
            get {
                return this.specsAmountField;
            }
            set {
                if ((this.specsAmountField.Equals(value) != true)) {
                    this.specsAmountField = value;
                    this.RaisePropertyChanged("SpecsAmount");
                }
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public string SpecsDanWei {
            get {
                return this.specsDanWeiField;
            }
            set {
                if ((object.ReferenceEquals(this.specsDanWeiField, value) != true)) {
                    this.specsDanWeiField = value;
                    this.RaisePropertyChanged("SpecsDanWei");
                }
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public string SpecsDescribe {
            get {
                return this.specsDescribeField;
            }
            set {
                if ((object.ReferenceEquals(this.specsDescribeField, value) != true)) {
                    this.specsDescribeField = value;
                    this.RaisePropertyChanged("SpecsDescribe");
                }
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public string SpecsName {
            get {
                return this.specsNameField;
            }
            set {
                if ((object.ReferenceEquals(this.specsNameField, value) != true)) {
                    this.specsNameField = value;
                    this.RaisePropertyChanged("SpecsName");
                }
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public decimal SpecsShell {
            get {
                return this.specsShellField;
            }
            set {
                if ((this.specsShellField.Equals(value) != true)) {
                    this.specsShellField = value;
                    this.RaisePropertyChanged("SpecsShell");
                }
            }
        }
        
        /// <summary>
        /// StartTime and EndTime are not checked against each other, so an EndTime earlier than
        /// StartTime is accepted.
        /// </summary>
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public System.DateTime StartTime {
            get {
                return this.startTimeField;
            }
            set {
                if ((this.startTimeField.Equals(value) != true)) {
                    this.startTimeField = value;
                    this.RaisePropertyChanged("StartTime");
                }
            }
        }
        
        /// <summary>
        /// State raises "State" and Status raises "Status". Listeners must subscribe to the exact
        /// name they care about.
        /// </summary>
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public int State {
            get {
                return this.stateField;
            }
            set {
                if ((this.stateField.Equals(value) != true)) {
                    this.stateField = value;
                    this.RaisePropertyChanged("State");
                }
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public int Status {
            get {
                return this.statusField;
            }
            set {
                if ((this.statusField.Equals(value) != true)) {
                    this.statusField = value;
                    this.RaisePropertyChanged("Status");
                }
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public string StepProcess {
            get {
                return this.stepProcessField;
            }
            set {
                if ((object.ReferenceEquals(this.stepProcessField, value) != true)) {
                    this.stepProcessField = value;
                    this.RaisePropertyChanged("StepProcess");
                }
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public int StepUnitIndex {
            get {
                return this.stepUnitIndexField;
            }
            set {
                if ((this.stepUnitIndexField.Equals(value) != true)) {
                    this.stepUnitIndexField = value;
                    this.RaisePropertyChanged("StepUnitIndex");
                }
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public string StockInPicturePath {
            get {
                return this.stockInPicturePathField;
            }
            set {
                if ((object.ReferenceEquals(this.stockInPicturePathField, value) != true)) {
                    this.stockInPicturePathField = value;
                    this.RaisePropertyChanged("StockInPicturePath");
                }
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public string StockOutPicturePath {
            get {
                return this.stockOutPicturePathField;
            }
            set {
                if ((object.ReferenceEquals(this.stockOutPicturePathField, value) != true)) {
                    this.stockOutPicturePathField = value;
                    this.RaisePropertyChanged("StockOutPicturePath");
                }
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public string StoreName {
            get {
                return this.storeNameField;
            }
            set {
                if ((object.ReferenceEquals(this.storeNameField, value) != true)) {
                    this.storeNameField = value;
                    this.RaisePropertyChanged("StoreName");
                }
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public string SupercargoID {
            get {
                return this.supercargoIDField;
            }
            set {
                if ((object.ReferenceEquals(this.supercargoIDField, value) != true)) {
                    this.supercargoIDField = value;
                    this.RaisePropertyChanged("SupercargoID");
                }
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public string SupercargoName {
            get {
                return this.supercargoNameField;
            }
            set {
                if ((object.ReferenceEquals(this.supercargoNameField, value) != true)) {
                    this.supercargoNameField = value;
                    this.RaisePropertyChanged("SupercargoName");
                }
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public string TakeCardPosition {
            get {
                return this.takeCardPositionField;
            }
            set {
                if ((object.ReferenceEquals(this.takeCardPositionField, value) != true)) {
                    this.takeCardPositionField = value;
                    this.RaisePropertyChanged("TakeCardPosition");
                }
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public string TakeCardTime {
            get {
                return this.takeCardTimeField;
            }
            set {
                if ((object.ReferenceEquals(this.takeCardTimeField, value) != true)) {
                    this.takeCardTimeField = value;
                    this.RaisePropertyChanged("TakeCardTime");
                }
            }
        }
        
        /// <summary>
        /// TankCode is an int while ProductCode is also an int. Both default to 0 when the element
        /// is absent.
        /// </summary>
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public int TankCode {
            get {
                return this.tankCodeField;
            }
            set {
                if ((this.tankCodeField.Equals(value) != true)) {
                    this.tankCodeField = value;
                    this.RaisePropertyChanged("TankCode");
                }
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public string TaskPicturePath {
            get {
                return this.taskPicturePathField;
            }
            set {
                if ((object.ReferenceEquals(this.taskPicturePathField, value) != true)) {
                    this.taskPicturePathField = value;
                    this.RaisePropertyChanged("TaskPicturePath");
                }
            }
        }
        
        /// <summary>
        /// TicketType is a plain int. This type maps no values and does not choose between Ticket
        /// and AutoTicket based on it.
        /// </summary>
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public int TicketType {
            get {
                return this.ticketTypeField;
            }
            set {
                if ((this.ticketTypeField.Equals(value) != true)) {
                    this.ticketTypeField = value;
                    this.RaisePropertyChanged("TicketType");
                }
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public decimal TotalPrice {
            get {
                return this.totalPriceField;
            }
            set {
                if ((this.totalPriceField.Equals(value) != true)) {
                    this.totalPriceField = value;
                    this.RaisePropertyChanged("TotalPrice");
                }
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public string TruckSafeName {
            get {
                return this.truckSafeNameField;
            }
            set {
                if ((object.ReferenceEquals(this.truckSafeNameField, value) != true)) {
                    this.truckSafeNameField = value;
                    this.RaisePropertyChanged("TruckSafeName");
                }
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public string TypeName {
            get {
                return this.typeNameField;
            }
            set {
                if ((object.ReferenceEquals(this.typeNameField, value) != true)) {
                    this.typeNameField = value;
                    this.RaisePropertyChanged("TypeName");
                }
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public int UnionLabIndex {
            get {
                return this.unionLabIndexField;
            }
            set {
                if ((this.unionLabIndexField.Equals(value) != true)) {
                    this.unionLabIndexField = value;
                    this.RaisePropertyChanged("UnionLabIndex");
                }
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public string UnitName {
            get {
                return this.unitNameField;
            }
            set {
                if ((object.ReferenceEquals(this.unitNameField, value) != true)) {
                    this.unitNameField = value;
                    this.RaisePropertyChanged("UnitName");
                }
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public string ValiFirstTime {
            get {
                return this.valiFirstTimeField;
            }
            set {
                if ((object.ReferenceEquals(this.valiFirstTimeField, value) != true)) {
                    this.valiFirstTimeField = value;
                    this.RaisePropertyChanged("ValiFirstTime");
                }
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public string ValiSecondTime {
            get {
                return this.valiSecondTimeField;
            }
            set {
                if ((object.ReferenceEquals(this.valiSecondTimeField, value) != true)) {
                    this.valiSecondTimeField = value;
                    this.RaisePropertyChanged("ValiSecondTime");
                }
            }
        }
        
        /// <summary>
        /// VehicleCount, VehicleCountOut and VehicleCountSt are separate counters. Setting one
        /// neither adds to nor copies into the others.
        /// </summary>
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public int VehicleCount {
            get {
                return this.vehicleCountField;
            }
            set {
                if ((this.vehicleCountField.Equals(value) != true)) {
                    this.vehicleCountField = value;
                    this.RaisePropertyChanged("VehicleCount");
                }
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public int VehicleCountOut {
            get {
                return this.vehicleCountOutField;
            }
            set {
                if ((this.vehicleCountOutField.Equals(value) != true)) {
                    this.vehicleCountOutField = value;
                    this.RaisePropertyChanged("VehicleCountOut");
                }
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public int VehicleCountSt {
            get {
                return this.vehicleCountStField;
            }
            set {
                if ((this.vehicleCountStField.Equals(value) != true)) {
                    this.vehicleCountStField = value;
                    this.RaisePropertyChanged("VehicleCountSt");
                }
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public string VehicleMan {
            get {
                return this.vehicleManField;
            }
            set {
                if ((object.ReferenceEquals(this.vehicleManField, value) != true)) {
                    this.vehicleManField = value;
                    this.RaisePropertyChanged("VehicleMan");
                }
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public string VehicleManOut {
            get {
                return this.vehicleManOutField;
            }
            set {
                if ((object.ReferenceEquals(this.vehicleManOutField, value) != true)) {
                    this.vehicleManOutField = value;
                    this.RaisePropertyChanged("VehicleManOut");
                }
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public string VehicleManSt {
            get {
                return this.vehicleManStField;
            }
            set {
                if ((object.ReferenceEquals(this.vehicleManStField, value) != true)) {
                    this.vehicleManStField = value;
                    this.RaisePropertyChanged("VehicleManSt");
                }
            }
        }
        
        /// <summary>
        /// VehiclePicturePath and its Out and St variants store whatever string is given, and each
        /// raises its own property name on change.
        /// </summary>
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public string VehiclePicturePath {
            get {
                return this.vehiclePicturePathField;
            }
            set {
                if ((object.ReferenceEquals(this.vehiclePicturePathField, value) != true)) {
                    this.vehiclePicturePathField = value;
                    this.RaisePropertyChanged("VehiclePicturePath");
                }
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public string VehiclePicturePathOut {
            get {
                return this.vehiclePicturePathOutField;
            }
            set {
                if ((object.ReferenceEquals(this.vehiclePicturePathOutField, value) != true)) {
                    this.vehiclePicturePathOutField = value;
                    this.RaisePropertyChanged("VehiclePicturePathOut");
                }
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public string VehiclePicturePathSt {
            get {
                return this.vehiclePicturePathStField;
            }
            set {
                if ((object.ReferenceEquals(this.vehiclePicturePathStField, value) != true)) {
                    this.vehiclePicturePathStField = value;
                    this.RaisePropertyChanged("VehiclePicturePathSt");
                }
            }
        }
        
        /// <summary>
        /// The vehicle result ints default to 0 when absent, the same as an explicit 0.
        /// </summary>
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public int VehicleResult {
            get {
                return this.vehicleResultField;
            }
            set {
                if ((this.vehicleResultField.Equals(value) != true)) {
                    this.vehicleResultField = value;
                    this.RaisePropertyChanged("VehicleResult");
                }
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public int VehicleResultOut {
            get {
                return this.vehicleResultOutField;
            }
            set {
                if ((this.vehicleResultOutField.Equals(value) != true)) {
                    this.vehicleResultOutField = value;
                    this.RaisePropertyChanged("VehicleResultOut");
                }
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public int VehicleResultSt {
            get {
                return this.vehicleResultStField;
            }
            set {
                if ((this.vehicleResultStField.Equals(value) != true)) {
                    this.vehicleResultStField = value;
                    this.RaisePropertyChanged("VehicleResultSt");
                }
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public int VehicleStatus {
            get {
                return this.vehicleStatusField;
            }
            set {
                if ((this.vehicleStatusField.Equals(value) != true)) {
                    this.vehicleStatusField = value;
                    this.RaisePropertyChanged("VehicleStatus");
                }
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public int VehicleStatusOut {
            get {
                return this.vehicleStatusOutField;
            }
            set {
                if ((this.vehicleStatusOutField.Equals(value) != true)) {
                    this.vehicleStatusOutField = value;
                    this.RaisePropertyChanged("VehicleStatusOut");
                }
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public int VehicleStatusSt {
            get {
                return this.vehicleStatusStField;
            }
            set {
                if ((this.vehicleStatusStField.Equals(value) != true)) {
                    this.vehicleStatusStField = value;
                    this.RaisePropertyChanged("VehicleStatusSt");
                }
            }
        }
        
        /// <summary>
        /// VehicleTime and its variants are string-typed times, unlike StartTime and EndTime, and
        /// are stored without parsing.
        /// </summary>
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public string VehicleTime {
            get {
                return this.vehicleTimeField;
            }
            set {
                if ((object.ReferenceEquals(this.vehicleTimeField, value) != true)) {
                    this.vehicleTimeField = value;
                    this.RaisePropertyChanged("VehicleTime");
                }
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public string VehicleTimeOut {
            get {
                return this.vehicleTimeOutField;
            }
            set {
                if ((object.ReferenceEquals(this.vehicleTimeOutField, value) != true)) {
                    this.vehicleTimeOutField = value;
                    this.RaisePropertyChanged("VehicleTimeOut");
                }
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public string VehicleTimeSt {
            get {
                return this.vehicleTimeStField;
            }
            set {
                if ((object.ReferenceEquals(this.vehicleTimeStField, value) != true)) {
                    this.vehicleTimeStField = value;
                    this.RaisePropertyChanged("VehicleTimeSt");
                }
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public string WeighMan {
            get {
                return this.weighManField;
            }
            set {
                if ((object.ReferenceEquals(this.weighManField, value) != true)) {
                    this.weighManField = value;
                    this.RaisePropertyChanged("WeighMan");
                }
            }
        }
        
        /// <summary>
        /// WeightProcess is an int, while StepProcess is a string. They are unrelated members
        /// despite the shared suffix.
        /// </summary>
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public int WeightProcess {
            get {
                return this.weightProcessField;
            }
            set {
                if ((this.weightProcessField.Equals(value) != true)) {
                    this.weightProcessField = value;
                    this.RaisePropertyChanged("WeightProcess");
                }
            }
        }
        
        /// <summary>
        /// WenDu and MiDu are decimals stored as given. Neither has range checks, so negative
        /// values are accepted.
        /// </summary>
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public decimal WenDu {
            get {
                return this.wenDuField;
            }
            set {
                if ((this.wenDuField.Equals(value) != true)) {
                    this.wenDuField = value;
                    this.RaisePropertyChanged("WenDu");
                }
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public decimal XianQianLiang {
            get {
                return this.xianQianLiangField;
            }
            set {
                if ((this.xianQianLiangField.Equals(value) != true)) {
                    this.xianQianLiangField = value;
                    this.RaisePropertyChanged("XianQianLiang");
                }
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public string ZhiDanRen {
            get {
                return this.zhiDanRenField;
            }
            set {
                if ((object.ReferenceEquals(this.zhiDanRenField, value) != true)) {
                    this.zhiDanRenField = value;
                    this.RaisePropertyChanged("ZhiDanRen");
                }
            }
        }
        
        /// <summary>
        /// ZhiDanTime is the last data member in ordinal order and follows the DateTime tick-only
        /// equality rule.
        /// </summary>
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public System.DateTime ZhiDanTime {
            get {
                return this.zhiDanTimeField;
            }
            set {
                if ((this.zhiDanTimeField.Equals(value) != true)) {
                    this.zhiDanTimeField = value;
                    this.RaisePropertyChanged("ZhiDanTime");
                }
            }
        }
        
        /// <summary>
        /// This event carries no DataMember attribute, so DataContractSerializer ignores it and
        /// deserialized instances start with no subscribers.
        /// </summary>
        public event global::System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        
        /// <summary>
        /// Every data-member setter calls this after storing a changed value. Being protected, it
        /// is reachable from derived types as well as from this class.
        /// </summary>
        protected void RaisePropertyChanged(string propertyName) {
            // Copying the delegate to a local means an unsubscribe on another thread between the
            // null check and the call cannot leave a null delegate to invoke.
            global::System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            // With no subscribers the method returns without allocating event arguments, so
            // setting properties on an unobserved instance costs only the store.
            if ((propertyChanged != null)) {
                // Handlers run synchronously on the setter's thread, with this instance as the
                // sender. If a handler throws, the exception escapes the setter, but the field has
                // already been changed.
                propertyChanged(this, new global::System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
