/*
 * Holds the sign-up data for a new client member as a CSLA business object: a username, a password
 * and a list of role names. Data-annotation rules on the username and password are checked through
 * CSLA. Each new instance starts with the User role in its list. The IsAdministrator and
 * IsDesigner flags read and change that same list by adding or removing the role's enum name.
 * Instances are created as child objects through the data portal factory.
 */
using System;
using System.Linq.Expressions;
using LoadMaster.DataAccess;
using Csla;
using LoadMaster.Localization;
using System.ComponentModel.DataAnnotations;
using Csla.Core;

namespace LoadMaster.BusinessObject {
    /// <summary>
    /// NewClientMember
    /// </summary>
    [Serializable]
    public class NewClientMemberData : BusinessBase<NewClientMemberData> {
        #region 属性声明

        /// <summary>
        /// 登录名
        /// </summary>
        public static readonly PropertyInfo<string> UsernameProperty = RegisterProperty<string>(c => c.Username);

        /// <summary>
        /// 登录名
        /// </summary>
        [Required(ErrorMessageResourceName = "ThisIsRequired", ErrorMessageResourceType = typeof(ErrorResources))]
        public string Username {
            get { return GetProperty(UsernameProperty); }
            // The value is written through SetProperty rather than a plain field, so CSLA can
            // apply the Required rule to the new value.
            set { SetProperty(UsernameProperty, value); }
        }

        /// <summary>
        /// 密码
        /// </summary>
        public static readonly PropertyInfo<string> PasswordProperty = RegisterProperty<string>(c => c.Password);

        /// <summary>
        /// 密码
        /// </summary>
        [Required(ErrorMessageResourceName = "ThisIsRequired", ErrorMessageResourceType = typeof(ErrorResources))]
        [StringLength(255, ErrorMessageResourceName = "PasswordLenghtMustGreatThanSix", ErrorMessageResourceType = typeof(ErrorResources), MinimumLength = 6)]
        public string Password {
            get { return GetProperty(PasswordProperty); }
            // With a minimum of 6 and a maximum of 255, a 5-character password fails this rule,
            // while a 6-character one passes.
            set { SetProperty(PasswordProperty, value); }
        }

        /// <summary>
        /// Roles
        /// </summary>
        public static readonly PropertyInfo<MobileList<string>> RolesProperty = RegisterProperty<MobileList<string>>(c => c.Roles);

        /// <summary>
        /// Roles
        /// </summary>
        public MobileList<string> Roles {
            get { return GetProperty(RolesProperty); }
            set { SetProperty(RolesProperty, value); }
        }

        #endregion


        #region Role

        public Boolean IsAdministrator {
            // This is true only while the list holds the exact text of the Administrator enum
            // name.
            get { return Roles.Contains(RoleTypes.Administrator.ToString()); }
            set {
                if (value) {
                    // The check keeps the name from being added twice when true is set again, so a
                    // single Remove later clears it.
                    if (!Roles.Contains(RoleTypes.Administrator.ToString())) {
                        Roles.Add(RoleTypes.Administrator.ToString());
                    }
                }
                else {
                    if (Roles.Contains(RoleTypes.Administrator.ToString())) {
                        Roles.Remove(RoleTypes.Administrator.ToString());
                    }
                }
            }
        }

        public Boolean IsDesigner {
            get { return Roles.Contains(RoleTypes.Designer.ToString()); }
            // This uses the same add-once and remove-if-present steps as IsAdministrator, applied
            // to the Designer name.
            set {
                if (value) {
                    if (!Roles.Contains(RoleTypes.Designer.ToString())) {
                        Roles.Add(RoleTypes.Designer.ToString());
                    }
                }
                else {
                    if (Roles.Contains(RoleTypes.Designer.ToString())) {
                        Roles.Remove(RoleTypes.Designer.ToString());
                    }
                }
            }
        }

        public Boolean IsNormal {
            // This is always true, whatever Roles holds, and it has no setter.
            get { return true; }
        }

        #endregion
        

        /// <summary> 
        /// 默认实例数据的初始化
        /// </summary> 
        protected override void Initialize() {
            // After the base setup, Roles holds only the User role name, so a new member is
            // neither an administrator nor a designer.
            base.Initialize();

            /* 属性初始化 */
            Roles = new MobileList<string> { RoleTypes.User.ToString() };
        }

        #region "工厂"

        /// <summary>
        /// 创建对象
        /// </summary>
        public static NewClientMemberData CreateNewClientMemberData() {
            // CreateChild builds the object as a child, to be saved as part of a parent object
            // rather than on its own.
            return DataPortal.CreateChild<NewClientMemberData>();
        }

        #endregion
    }

}
