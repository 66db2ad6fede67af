/*
 * Outcome codes for creating a user: Success, invalid user name, password, question, answer or
 * email, duplicate name or email, a general Failure, and an invalid invite code.
 */
using System.Data.SqlClient;
using LoadMaster.BusinessObject;
using Csla;
using System.Data.Common;
using System.Windows.Forms;
using LoadMaster.Compute.BaseType;
using LoadMaster.Compute;

namespace LoadMaster.BusinessObject.UserManagement
{
    public enum CreateUserStatus
    {
        Success,
        InvalidUserName,
        InvalidPassword,
        InvalidQuestion,
        InvalidAnswer,
        InvalidEmail,
        DuplicateUserName,
        DuplicateEmail,
        Failure,
        InviteCodeInvalid
    }
}
