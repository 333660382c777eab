/*
 * Plain data holders for request and response shapes: a paging query, a response envelope, an
 * appointment record and its extension fields. Each property reads and writes its private backing
 * field with no checks, so any value, including null, is stored as given. AppointmentQuery starts
 * at page 1 with 1000 per page. AppointmentRecord creates its extension object and group-name list
 * up front, so a new record does not have them null. No code here converts an AppointmentRecord
 * into the AppointmentEntity that the database layer stores.
 */
using System;
using System.Collections.Generic;

namespace Customize.velvinex
{
    /// <summary>
    /// Values are not checked, so a zero or negative page number or page size passes through
    /// unchanged.
    /// </summary>
    public class AppointmentQuery
    {
        /// <summary>
        /// Held as a string rather than a DateTime, so its format is whatever the caller writes; it
        /// is null until set.
        /// </summary>
        private string _visitStartTimeBegin;
        /// <summary>
        /// Pages are numbered from 1 by default.
        /// </summary>
        private int _pageNo = 1;
        /// <summary>
        /// A new query asks for 1000 records per page unless the caller changes it.
        /// </summary>
        private int _pageSize = 1000;

        public string visitStartTimeBegin
        {
            get { return _visitStartTimeBegin; }
            set { _visitStartTimeBegin = value; }
        }
        public int pageNo
        {
            get { return _pageNo; }
            set { _pageNo = value; }
        }
        public int pageSize
        {
            get { return _pageSize; }
            set { _pageSize = value; }
        }
    }

    /// <summary>
    /// code and success are strings, so a caller compares their text rather than a number or a
    /// bool; all four members are null until assigned.
    /// </summary>
    public class AppointmentResponse
    {
        private string _code;
 
        private string _msg;

        private PageData _data;

        private string _success;
        public string code
        {
            get { return _code; }
            set { _code = value; }
        }
        public string msg
        {
            get { return _msg; }
            set { _msg = value; }
        }
        public PageData data
        {
            get { return _data; }
            set { _data = value; }
        }
        public string success
        {
            get { return _success; }
            set { _success = value; }
        }
    }

    /// <summary>
    /// Nullable dates and numbers keep a missing value distinct from zero or DateTime.MinValue.
    /// </summary>
    public class AppointmentRecord
    {
		private string _invoiceId;
		private string _invoiceNo;
		/// <summary>
		/// An absent leave or visit time reads as null rather than a default date.
		/// </summary>
		private DateTime? _leaveTime;
		private DateTime? _visitTime;
		private string _receptionistId;
		private string _receptionistName;
		private string _visitPurposeId;
		private string _visitPurpose;
		private string _visitPurposeRemark;
		private string _deptId;
		private string _deptName;
		private string _campusId;
		private string _campusName;
		private string _visitorTypeId;
		private string _visitorTypeName;
		/// <summary>
		/// Nullable, so a missing form type reads as null rather than 0.
		/// </summary>
		private int? _formTypeId;
		private string _faceUrl;
		private string _certPicUrl;
		private string _cardNo;
		private int? _visitorNum;
		private string _registerPlace;
		private int? _appointmentType;
		private string _designatedResources;
		/// <summary>
		/// Created empty in the constructor; the setter can still replace it with null.
		/// </summary>
		private List<string> _privilegeGroupNames;
		private string _tempCardNo;
		/// <summary>
		/// Typed as object, so any value assigned is stored without a fixed structure, and it
		/// starts null.
		/// </summary>
		private object _signInInfoMap;
		private object _signOutInfoMap;
		private int? _invoicesStatus;
		/// <summary>
		/// A plain bool, so an unset value reads as false and cannot be told apart from an explicit
		/// false.
		/// </summary>
		private bool _companion;
		private DateTime? _beginTime;
		private DateTime? _finishTime;
		private string _visitorId;
		private string _phoneNo;
		private string _visitorName;
		/// <summary>
		/// Nullable, so an unknown value is null rather than 0.
		/// </summary>
		private int? _gender;
		private string _plateNo;
		private string _certificateNo;
		private string _visitorWorkUnit;
		/// <summary>
		/// Nullable here while AppointmentEntity.visitorStatus is a plain int, so a null cannot be
		/// copied across as is; SearchAppointment treats 0 as a real filter value.
		/// </summary>
		private int? _visitorStatus;
		private int? _certificateType;
		private string _appointmentCode;
		private string _QRCode;
		/// <summary>
		/// Created in the constructor, so reading its fields on a new record does not hit a null
		/// reference.
		/// </summary>
		private ExtensionModel _extensions;
		/// <summary>
		/// Unlike extensions, this is untyped and not created in the constructor, so it starts
		/// null.
		/// </summary>
		private object _visitorExtensions;

        /// <summary>
        /// Only the extension object and the group-name list are created; every other field starts
        /// null, false or with no value.
        /// </summary>
        public AppointmentRecord() {
            this._extensions = new ExtensionModel();
            this._privilegeGroupNames = new List<string>();
        }
        public string invoiceId
        {
            get { return _invoiceId; }
            set { _invoiceId = value; }
        }
        public string invoiceNo
        {
            get { return _invoiceNo; }
            set { _invoiceNo = value; }
        }
        public DateTime? leaveTime
        {
            get { return _leaveTime; }
            set { _leaveTime = value; }
        }
        public DateTime? visitTime
        {
            get { return _visitTime; }
            set { _visitTime = value; }
        }
        public string receptionistId
        {
            get { return _receptionistId; }
            set { _receptionistId = value; }
        }
        public string receptionistName
        {
            get { return _receptionistName; }
            set { _receptionistName = value; }
        }
        public string visitPurposeId
        {
            get { return _visitPurposeId; }
            set { _visitPurposeId = value; }
        }
        public string visitPurpose
        {
            get { return _visitPurpose; }
            set { _visitPurpose = value; }
        }
        public string visitPurposeRemark
        {
            get { return _visitPurposeRemark; }
            set { _visitPurposeRemark = value; }
        }
        public string deptId
        {
            get { return _deptId; }
            set { _deptId = value; }
        }
        public string deptName
        {
            get { return _deptName; }
            set { _deptName = value; }
        }
        public string campusId
        {
            get { return _campusId; }
            set { _campusId = value; }
        }
        public string campusName
        {
            get { return _campusName; }
            set { _campusName = value; }
        }
        public string visitorTypeId
        {
            get { return _visitorTypeId; }
            set { _visitorTypeId = value; }
        }
        public string visitorTypeName
        {
            get { return _visitorTypeName; }
            set { _visitorTypeName = value; }
        }
        public int? formTypeId
        {
            get { return _formTypeId; }
            set { _formTypeId = value; }
        }
        public string faceUrl
        {
            get { return _faceUrl; }
            set { _faceUrl = value; }
        }
        public string certPicUrl
        {
            get { return _certPicUrl; }
            set { _certPicUrl = value; }
        }
        public string cardNo
        {
            get { return _cardNo; }
            set { _cardNo = value; }
        }
        public int? visitorNum
        {
            get { return _visitorNum; }
            set { _visitorNum = value; }
        }
        public string registerPlace
        {
            get { return _registerPlace; }
            set { _registerPlace = value; }
        }
        public int? appointmentType
        {
            get { return _appointmentType; }
            set { _appointmentType = value; }
        }
        public string designatedResources
        {
            get { return _designatedResources; }
            set { _designatedResources = value; }
        }
        public List<string> privilegeGroupNames
        {
            get { return _privilegeGroupNames; }
            set { _privilegeGroupNames = value; }
        }
        public string tempCardNo
        {
            get { return _tempCardNo; }
            set { _tempCardNo = value; }
        }
        public object signInInfoMap
        {
            get { return _signInInfoMap; }
            set { _signInInfoMap = value; }
        }
        public object signOutInfoMap
        {
            get { return _signOutInfoMap; }
            set { _signOutInfoMap = value; }
        }
        public int? invoicesStatus
        {
            get { return _invoicesStatus; }
            set { _invoicesStatus = value; }
        }
        public bool companion
        {
            get { return _companion; }
            set { _companion = value; }
        }
        public DateTime? beginTime
        {
            get { return _beginTime; }
            set { _beginTime = value; }
        }
        public DateTime? finishTime
        {
            get { return _finishTime; }
            set { _finishTime = value; }
        }
        public string visitorId
        {
            get { return _visitorId; }
            set { _visitorId = value; }
        }
        public string phoneNo
        {
            get { return _phoneNo; }
            set { _phoneNo = value; }
        }
        public string visitorName
        {
            get { return _visitorName; }
            set { _visitorName = value; }
        }
        public int? gender
        {
            get { return _gender; }
            set { _gender = value; }
        }
        public string plateNo
        {
            get { return _plateNo; }
            set { _plateNo = value; }
        }
        public string certificateNo
        {
            get { return _certificateNo; }
            set { _certificateNo = value; }
        }
        public string visitorWorkUnit
        {
            get { return _visitorWorkUnit; }
            set { _visitorWorkUnit = value; }
        }
        public int? visitorStatus
        {
            get { return _visitorStatus; }
            set { _visitorStatus = value; }
        }
        public int? certificateType
        {
            get { return _certificateType; }
            set { _certificateType = value; }
        }
        public string appointmentCode
        {
            get { return _appointmentCode; }
            set { _appointmentCode = value; }
        }
        public string QRCode
        {
            get { return _QRCode; }
            set { _QRCode = value; }
        }
        public ExtensionModel extensions
        {
            get { return _extensions; }
            set { _extensions = value; }
        }
        public object visitorExtensions
        {
            get { return _visitorExtensions; }
            set { _visitorExtensions = value; }
        }
    }

    /// <summary>
    /// Every field is a string, so any value, numeric-looking or not, is held as text.
    /// </summary>
    public class ExtensionModel
    {
		private string _jsz;
		private string _jsczp;
		private string _czmhqzp;
		private string _field006;
		private string _hwzp;
		private string _sfcz;
		private string _field001;
		private string _field002;
		private string _gysph;
		private string _gysscrq;
		private string _shsl;
		private string _sfsccgdhd;
		private string _shr;
		private string _hwmcjbh;
		private string _ghgsmcjbh;
		private string _scqdzp;
		private string _clsbdh;
		private string _fdjhm;
		private string _pfbz;
		private string _clmpzp;
		private string _hbxxcjk;
		private string _hbxxdjhm;

        /// <summary>
        /// Nothing is initialized, so every field reads as null until set.
        /// </summary>
        public ExtensionModel() {

        }
        public string jsz
        {
            get { return _jsz; }
            set { _jsz = value; }
        }
        public string jsczp
        {
            get { return _jsczp; }
            set { _jsczp = value; }
        }
        public string czmhqzp
        {
            get { return _czmhqzp; }
            set { _czmhqzp = value; }
        }
        public string field006
        {
            get { return _field006; }
            set { _field006 = value; }
        }
        public string hwzp
        {
            get { return _hwzp; }
            set { _hwzp = value; }
        }
        public string sfcz
        {
            get { return _sfcz; }
            set { _sfcz = value; }
        }
        public string field001
        {
            get { return _field001; }
            set { _field001 = value; }
        }
        public string field002
        {
            get { return _field002; }
            set { _field002 = value; }
        }
        public string gysph
        {
            get { return _gysph; }
            set { _gysph = value; }
        }
        public string gysscrq
        {
            get { return _gysscrq; }
            set { _gysscrq = value; }
        }
        public string shsl
        {
            get { return _shsl; }
            set { _shsl = value; }
        }
        public string sfsccgdhd
        {
            get { return _sfsccgdhd; }
            set { _sfsccgdhd = value; }
        }
        public string shr
        {
            get { return _shr; }
            set { _shr = value; }
        }
        public string hwmcjbh
        {
            get { return _hwmcjbh; }
            set { _hwmcjbh = value; }
        }
        public string ghgsmcjbh
        {
            get { return _ghgsmcjbh; }
            set { _ghgsmcjbh = value; }
        }
        public string scqdzp
        {
            get { return _scqdzp; }
            set { _scqdzp = value; }
        }
        public string clsbdh
        {
            get { return _clsbdh; }
            set { _clsbdh = value; }
        }
        public string fdjhm
        {
            get { return _fdjhm; }
            set { _fdjhm = value; }
        }
        public string pfbz
        {
            get { return _pfbz; }
            set { _pfbz = value; }
        }
        public string clmpzp
        {
            get { return _clmpzp; }
            set { _clmpzp = value; }
        }
        public string hbxxcjk
        {
            get { return _hbxxcjk; }
            set { _hbxxcjk = value; }
        }
        public string hbxxdjhm
        {
            get { return _hbxxdjhm; }
            set { _hbxxdjhm = value; }
        }
    }
}
