/*
 * Windows dialogs for signing in, registering, changing the password, choosing units, mailing the
 * vendor, adding members, naming tasks, picking items, and editing lists. DialogForm lays out a
 * two-column field table, a message line, and OK and Cancel. Each subclass adds its editors in its
 * constructor through AddText or AddField and overrides Apply. Clicking OK runs Accept, which
 * clears the message and calls Apply, and the dialog closes with OK only when Apply returns true.
 * Validation, security and concurrency exceptions are shown in the message line and keep the
 * dialog open. ListEditorForm edits a bound list and rebinds the grid to whatever its save
 * function returns.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using Csla;
using Csla.Security;
using LoadMaster.BusinessObject;
using LoadMaster.BusinessObject.Security;
using LoadMaster.DataAccess;
using LoadMaster.Localization;
using Telerik.WinControls.UI;

namespace LoadMaster.Win
{
    /// <summary>
    /// A small dialog: captioned fields, a line for messages, and OK and Cancel.
    /// </summary>
    public class DialogForm : RadForm
    {
        /// <summary>
        /// Two columns, so each label and its editor, added in that order by AddField, fill one
        /// row.
        /// </summary>
        private readonly TableLayoutPanel fields = new TableLayoutPanel { Dock = DockStyle.Top, ColumnCount = 2, AutoSize = true, Padding = new Padding(8) };

        public DialogForm(string title)
        {
            Text = Caption(title);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            MinimizeBox = MaximizeBox = false;
            ClientSize = new System.Drawing.Size(420, 260);
            // The message line is where Accept and the subclasses report failures.
            Message = new Label { Name = "Message", Dock = DockStyle.Bottom, Height = 40, ForeColor = System.Drawing.Color.Firebrick };
            OkButton = new RadButton { Name = "OkButton", Text = ApplicationStrings.OK, Width = 90 };
            var cancel = new RadButton { Name = "CancelButton", Text = ApplicationStrings.Cancel, Width = 90, DialogResult = DialogResult.Cancel };
            // With right-to-left flow the first button added sits rightmost: Cancel, then OK to
            // its left, then any buttons a subclass adds later.
            Buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, Height = 36, FlowDirection = FlowDirection.RightToLeft };
            Buttons.Controls.Add(cancel);
            Buttons.Controls.Add(OkButton);
            // OK has no DialogResult, so clicking it does not close the form by itself; Accept
            // decides. Cancel carries DialogResult.Cancel and closes directly.
            OkButton.Click += (s, e) => Accept();
            // Docked controls are laid out starting from the last one added, so the buttons take
            // the bottom edge, the message line sits just above them, and the field table stays at
            // the top.
            Controls.Add(fields);
            Controls.Add(Message);
            Controls.Add(Buttons);
            // Enter presses OK, which runs Accept as well, and Escape presses Cancel.
            AcceptButton = OkButton;
            CancelButton = cancel;
        }

        public Label Message { get; }

        public RadButton OkButton { get; }

        protected FlowLayoutPanel Buttons { get; }

        /// <summary>
        /// A menu text as a window title: without its access key and its trailing dots.
        /// </summary>
        internal static string Caption(string menuText)
        {
            // For example, "&Register..." becomes "Register": every ampersand is removed, and only
            // trailing dots are trimmed.
            return menuText.Replace("&", string.Empty).TrimEnd('.');
        }

        /// <summary>
        /// ListEditorForm builds its buttons with this method.
        /// </summary>
        internal static RadButton Button(string name, string text, Action act)
        {
            var button = new RadButton { Name = name, Text = text, AutoSize = true };
            button.Click += (s, e) => act();
            return button;
        }

        /// <summary>
        /// The editor is returned with its own type, so callers can keep it in a field or bind it.
        /// </summary>
        protected T AddField<T>(string name, string caption, T editor) where T : Control
        {
            editor.Name = name;
            editor.Width = 240;
            fields.Controls.Add(new Label { Text = caption, AutoSize = true, Anchor = AnchorStyles.Left });
            fields.Controls.Add(editor);
            return editor;
        }

        protected TextBox AddText(string name, string caption, bool password = false)
        {
            return AddField(name, caption, new TextBox { UseSystemPasswordChar = password });
        }

        /// <summary>
        /// Does the dialog's work; true closes it with OK.
        /// </summary>
        protected virtual bool Apply()
        {
            // The default lets a dialog that only gathers input, such as PickForm, close on OK so
            // the caller can read its properties.
            return true;
        }

        private void Accept()
        {
            // The message is cleared before Apply, so any text that Apply writes survives when it
            // returns false.
            Message.Text = string.Empty;
            try
            {
                // A false result leaves DialogResult untouched and the dialog open.
                if (!Apply())
                    return;
            }
            catch (Exception ex) when (ex is Csla.Rules.ValidationException || ex is System.Security.SecurityException || ex is ConcurrencyException)
            {
                // Only these three exception types are caught and shown; any other exception
                // leaves the click handler.
                Message.Text = ex.Message;
                return;
            }
            // Setting DialogResult on a modal form closes it.
            DialogResult = DialogResult.OK;
        }
    }

    /// <summary>
    /// Signs a member in; a company without members is registered from here.
    /// </summary>
    public class LoginForm : DialogForm
    {
        private readonly TextBox user;
        private readonly TextBox password;

        public LoginForm() : base(ApplicationStrings.LogIn)
        {
            user = AddText("UserName", ApplicationStrings.UserName);
            password = AddText("Password", ApplicationStrings.Password, true);
            var register = new RadButton { Name = "RegisterButton", Text = ApplicationStrings.Register, AutoSize = true };
            register.Click += (s, e) =>
            {
                using (var form = new RegisterForm())
                {
                    // After a successful registration, the e-mail address is put into the user
                    // name box, because the e-mail is the name used to sign in.
                    if (form.ShowDialog(this) == DialogResult.OK)
                        user.Text = form.Email;
                }
            };
            // Added after OK and Cancel, so the flow places it to the left of both.
            Buttons.Controls.Add(register);
        }

        protected override bool Apply()
        {
            LoginCommand login = LoginCommand.DoLogin(user.Text, password.Text);
            // Every state other than Success gets the same message and keeps the dialog open.
            if (login.State != LoginState.Success)
            {
                Message.Text = ApplicationStrings.LoginFailed;
                return false;
            }
            // The signed-in identity becomes the CSLA application user, which ChangePasswordForm
            // later reads for the member's name.
            Csla.ApplicationContext.User = new CslaPrincipal(login.Identity);
            return true;
        }
    }

    /// <summary>
    /// Registers a company and its first member, the administrator.
    /// </summary>
    public class RegisterForm : DialogForm
    {
        private readonly TextBox email;
        private readonly TextBox password;
        private readonly TextBox company;
        private readonly TextBox contact;

        public RegisterForm() : base(ApplicationStrings.Register)
        {
            email = AddText("Email", ApplicationStrings.Email);
            password = AddText("Password", ApplicationStrings.Password, true);
            company = AddText("Company", ApplicationStrings.Company);
            contact = AddText("Contact", ApplicationStrings.Contact);
        }

        public string Email
        {
            get { return email.Text; }
        }

        protected override bool Apply()
        {
            RegisterCommand register = RegisterCommand.DoRegister(email.Text, password.Text, company.Text, contact.Text);
            // The errors are shown one per line. When the list is empty the message line is
            // cleared, and on success the form closes anyway.
            Message.Text = string.Join(Environment.NewLine, register.Errors);
            return register.Succeeded;
        }
    }

    /// <summary>
    /// Changes the signed-in member's password.
    /// </summary>
    public class ChangePasswordForm : DialogForm
    {
        private readonly TextBox oldPassword;
        private readonly TextBox newPassword;

        public ChangePasswordForm() : base(ApplicationStrings.ChangePassword)
        {
            oldPassword = AddText("OldPassword", ApplicationStrings.OldPassword, true);
            newPassword = AddText("NewPassword", ApplicationStrings.NewPassword, true);
        }

        protected override bool Apply()
        {
            // The change runs asynchronously, so Apply returns false to keep the dialog open. The
            // callback then re-enables OK and closes the dialog itself, by setting DialogResult,
            // only when there is no error and the Result is 0. Any other Result is reported as a
            // wrong old password.
            OkButton.Enabled = false;
            ChangeClientUserPasswordCommand.BeginExcute(Csla.ApplicationContext.User.Identity.Name, oldPassword.Text, newPassword.Text, (o, e) =>
            {
                OkButton.Enabled = true;
                if (e.Error != null)
                    Message.Text = e.Error.Message;
                else if (e.Object.Result != 0)
                    Message.Text = ApplicationStrings.OldPasswordWrong;
                else
                    DialogResult = DialogResult.OK;
            });
            return false;
        }
    }

    /// <summary>
    /// Chooses the units that sizes and weights are shown and entered in; the user's profile keeps
    /// them.
    /// </summary>
    public class UnitsForm : DialogForm
    {
        private readonly ComboBox size;
        private readonly ComboBox weight;

        public UnitsForm() : base(ApplicationStrings.Units)
        {
            size = AddField("SizeUnit", ApplicationStrings.SizeUnit, new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList });
            weight = AddField("WeightUnit", ApplicationStrings.WeightUnit, new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList });
            // These are the same arrays SmartUnit indexes, so a list index equals the profile's
            // unit index.
            size.Items.AddRange(SmartUnit.SizeUnitNames);
            weight.Items.AddRange(SmartUnit.WeightUnitNames);
            size.SelectedIndex = SmartUnit.Instance.Profile.SizeUnitIndex;
            weight.SelectedIndex = SmartUnit.Instance.Profile.WeightUnitIndex;
        }

        protected override bool Apply()
        {
            // The indices go into the shared profile, and SaveProfile stores it and re-applies the
            // units. For example, choosing "in" (index 3) sets the multiplier to 39.3700787, so a
            // stored 2 m shows as 78.74.
            SmartUnit.Instance.Profile.SizeUnitIndex = size.SelectedIndex;
            SmartUnit.Instance.Profile.WeightUnitIndex = weight.SelectedIndex;
            SmartUnit.Instance.SaveProfile();
            return true;
        }
    }

    /// <summary>
    /// Mails a question or a remark to the vendor.
    /// </summary>
    public class VendorMailForm : DialogForm
    {
        private readonly TextBox title;
        private readonly TextBox details;

        public VendorMailForm() : base(ApplicationStrings.ContactVendor)
        {
            title = AddText("MailTitle", ApplicationStrings.Subject);
            details = AddField("Details", ApplicationStrings.Details, new TextBox { Multiline = true, Height = 100 });
        }

        protected override bool Apply()
        {
            // Apply returns true once Inform returns; only the three exception types handled by
            // Accept keep the dialog open.
            InformVendorCommand.Inform(title.Text, details.Text);
            return true;
        }
    }

    /// <summary>
    /// Adds a member with roles to the signed-in member's company.
    /// </summary>
    public class MemberForm : DialogForm
    {
        /// <summary>
        /// The member object is created once, and every editor is bound to it.
        /// </summary>
        private readonly NewClientMemberData member = NewClientMemberData.CreateNewClientMemberData();
        private readonly BindingSource binding = new BindingSource();

        public MemberForm() : base(ApplicationStrings.AddMember)
        {
            binding.DataSource = member;
            // The error provider marks the editors whose bound value the member object reports as
            // breaking a rule.
            var provider = new ErrorProvider { DataSource = binding };
            // OnPropertyChanged writes each change into the member as it is typed, so the rules
            // run straight away.
            AddText("Username", ApplicationStrings.UserName).DataBindings.Add("Text", binding, "Username", true, DataSourceUpdateMode.OnPropertyChanged);
            AddText("Password", ApplicationStrings.Password, true).DataBindings.Add("Text", binding, "Password", true, DataSourceUpdateMode.OnPropertyChanged);
            AddField("IsAdministrator", ApplicationStrings.Administrator, new CheckBox()).DataBindings.Add("Checked", binding, "IsAdministrator", true, DataSourceUpdateMode.OnPropertyChanged);
            AddField("IsDesigner", ApplicationStrings.Designer, new CheckBox()).DataBindings.Add("Checked", binding, "IsDesigner", true, DataSourceUpdateMode.OnPropertyChanged);
        }

        protected override bool Apply()
        {
            AddClientUserCommand command = AddClientUserCommand.AddMember(member);
            Message.Text = string.Join(Environment.NewLine, command.Errors);
            // As in RegisterForm, the errors are shown one per line, and the dialog closes only
            // when Succeeded is true.
            return command.Succeeded;
        }
    }

    /// <summary>
    /// Names a new task and its kind.
    /// </summary>
    public class TaskForm : DialogForm
    {
        private readonly TextBox name;
        private readonly ComboBox type;

        public TaskForm() : base(ApplicationStrings.NewTask)
        {
            name = AddText("TaskName", ApplicationStrings.Name);
            // The list holds the TaskType values, so SelectedItem is a boxed TaskType, which Apply
            // casts to int.
            type = AddField("TaskType", ApplicationStrings.TaskType, new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, DataSource = Enum.GetValues(typeof(TaskType)) });
        }

        public LoadingTask Task { get; private set; }

        protected override bool Apply()
        {
            // Each OK makes a new task with a fresh Guid; the caller reads it from Task.
            Task = LoadingTask.NewLoadingTask(Guid.NewGuid(), (int)(TaskType)type.SelectedItem);
            Task.Name = name.Text;
            return true;
        }
    }

    /// <summary>
    /// Picks one item of a list with a quantity, and for containers the stage.
    /// </summary>
    public class PickForm : DialogForm
    {
        private readonly ComboBox items;
        private readonly NumericUpDown quantity;
        private readonly CheckBox interim;

        public PickForm(string title, IList choices, bool withStage) : base(title)
        {
            // Items are displayed by their Name property. Item returns the selected object as it
            // is, for the caller to cast.
            items = AddField("Item", ApplicationStrings.Name, new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, DataSource = choices, DisplayMember = "Name" });
            // The quantity ranges from 1 to 1,000,000 and starts at 1.
            quantity = AddField("Quantity", ApplicationStrings.Quantity, new NumericUpDown { Minimum = 1, Maximum = 1000000, Value = 1 });
            // When withStage is false the box is disabled and stays unchecked, so Stage is 0.
            interim = AddField("Interim", ApplicationStrings.InterimStage, new CheckBox { Enabled = withStage });
        }

        public object Item
        {
            get { return items.SelectedItem; }
        }

        public int Quantity
        {
            get { return (int)quantity.Value; }
        }

        public int Stage
        {
            get { return interim.Checked ? 1 : 0; }
        }
    }

    /// <summary>
    /// Edits the goods types or the container types in a grid: add, change, delete, save. The
    /// grid marks the values that break a rule.
    /// </summary>
    public class ListEditorForm : RadForm
    {
        private readonly BindingSource binding = new BindingSource();
        /// <summary>
        /// Takes the edited list and returns the list to show once it is saved.
        /// </summary>
        private readonly Func<IBindingList, IBindingList> save;

        public ListEditorForm(string title, IBindingList list, Func<IBindingList, IBindingList> save)
        {
            this.save = save;
            Text = DialogForm.Caption(title);
            StartPosition = FormStartPosition.CenterParent;
            ClientSize = new System.Drawing.Size(900, 480);
            binding.DataSource = list;
            // The grid has no new-row line, so rows are added only through the Add button, which
            // calls binding.AddNew.
            Grid = new RadGridView { Name = "Grid", Dock = DockStyle.Fill, DataSource = binding, AllowUserToAddRows = false };
            Message = new Label { Name = "Message", Dock = DockStyle.Bottom, Height = 40, ForeColor = System.Drawing.Color.Firebrick };
            var buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, Height = 36 };
            buttons.Controls.Add(DialogForm.Button("AddButton", ApplicationStrings.Add, () => binding.AddNew()));
            // Delete does nothing when there is no current row.
            buttons.Controls.Add(DialogForm.Button("DeleteButton", ApplicationStrings.Delete, () => { if (binding.Current != null) binding.RemoveCurrent(); }));
            buttons.Controls.Add(DialogForm.Button("SaveButton", ApplicationStrings.Save, Save));
            buttons.Controls.Add(DialogForm.Button("CloseButton", ApplicationStrings.Close, Close));
            Controls.Add(Grid);
            Controls.Add(Message);
            Controls.Add(buttons);
        }

        public RadGridView Grid { get; }

        public Label Message { get; }

        public IBindingList List
        {
            // This is whatever is bound at the moment, which after a save is the list the save
            // function returned.
            get { return (IBindingList)binding.DataSource; }
        }

        /// <summary>
        /// The list is the shared cached one, so the closed grid lets go of it.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                Grid.DataSource = null;
                binding.DataSource = null;
            }
            base.Dispose(disposing);
        }

        private void Save()
        {
            Message.Text = string.Empty;
            // Both edits are ended first, so the cell being edited is committed to the list before
            // it is saved.
            Grid.EndEdit();
            binding.EndEdit();
            try
            {
                // The grid is rebound to the returned list. If one of the caught exceptions is
                // thrown, the old list stays bound and the message explains why.
                binding.DataSource = save(List);
            }
            catch (Exception ex) when (ex is Csla.Rules.ValidationException || ex is System.Security.SecurityException || ex is ConcurrencyException)
            {
                Message.Text = ex.Message;
            }
        }
    }
}
