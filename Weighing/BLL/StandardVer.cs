/*
 * Holds the client-specific data tied to one DogVerType: button names for the weighing and
 * management screens, field definitions, and show-field views. Subclasses fill these lists through
 * the protected setters and can override AddFieldDefinition and AddShowFieldsView. In this class
 * those hooks and AddPrivilegeBtn have empty bodies, so all four lists stay null until a subclass
 * sets them.
 */
using System;
using System.Collections.Generic;
using Weighing.Comm;
using Weighing.Entity;

namespace Weighing.BLL
{
    /// <summary>
    /// 不同加密狗绑定的不同类型的客户端
    /// </summary>
    public class StandardVer
    {
        private DogVerType _dogVerType;
        private List<string> _weighingButtonString;
        private List<string> _manageButtonString;
        private List<FieldDefinitionEntity> _FieldDefinitionList;
        private List<ShowFieldsViewEntity> _showFieldsViewList;

        /// <summary>
        /// Only stores the type and calls none of the Add hooks.
        /// </summary>
        public StandardVer(DogVerType dogVerType)
        {
            this.dogVerType = dogVerType;
        }

        protected DogVerType dogVerType
        {
            get { return _dogVerType; }
            set { _dogVerType = value; }
        }

        protected void AddPrivilegeBtn()
        {
        }

        protected virtual void AddFieldDefinition()
        {
        }
        protected virtual void AddShowFieldsView()
        { }

        public List<String> WeighingButtonString
        {
            get { return _weighingButtonString; }
            protected set { _weighingButtonString = value; }
        }

        public List<String> ManageButtonString
        {
            get { return _manageButtonString; }
            protected set { _manageButtonString = value; }
        }
        public List<FieldDefinitionEntity> FieldDefinitionList
        {
            get { return _FieldDefinitionList; }
            protected set { _FieldDefinitionList = value; }
        }

        public List<ShowFieldsViewEntity> ShowFieldsViewList
        {
            get { return _showFieldsViewList; }
            protected set { _showFieldsViewList = value; }
        }
    }
}
