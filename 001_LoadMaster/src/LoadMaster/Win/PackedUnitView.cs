/*
 * Shows one packed unit as a 3D picture, with a grid of its load blocks below and a tool row to
 * choose the view side, the step and a block orientation. A change of picture size, side, step or
 * grid selection draws the picture again; changing only the orientation box does not. Turning a
 * block goes through a command object kept on a done stack, and undo and redo move commands
 * between the done and undone stacks.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using LoadMaster.BusinessObject;
using LoadMaster.Graphic;
using LoadMaster.Localization;
using Telerik.WinControls.UI;

namespace LoadMaster.Win
{
    /// <summary>
    /// A packed unit in 3D, seen from a chosen side, whole or up to a loading step; the block
    /// picked in the list below is marked, and its orientation can be changed and the change
    /// undone.
    /// </summary>
    public class PackedUnitView : UserControl
    {
        private readonly PackedUnit unit;
        private readonly PictureBox picture = new PictureBox { Name = "Picture", Dock = DockStyle.Fill };
        private readonly ComboBox direction = new ComboBox { Name = "Direction", DropDownStyle = ComboBoxStyle.DropDownList, Width = 110 };
        private readonly NumericUpDown step = new NumericUpDown { Name = "Step", Width = 60 };
        private readonly ComboBox orientation = new ComboBox { Name = "Orientation", DropDownStyle = ComboBoxStyle.DropDownList, Width = 50 };
        /// <summary>
        /// Applied commands with the newest on top; undone holds the commands undone and waiting to
        /// be redone.
        /// </summary>
        private readonly Stack<ICommand> done = new Stack<ICommand>();
        private readonly Stack<ICommand> undone = new Stack<ICommand>();

        public PackedUnitView(PackedUnit unit)
        {
            this.unit = unit;
            Blocks = new RadGridView { Name = "Blocks", Dock = DockStyle.Bottom, Height = 160, DataSource = unit.LoadBlocks, AllowUserToAddRows = false, ReadOnly = true };
            direction.Items.AddRange(Enum.GetValues(typeof(ViewDirection)).Cast<object>().ToArray());
            direction.SelectedItem = ViewDirection.RightFront;
            // Step 0 draws the whole unit; steps 1 up to the block count draw the state at that
            // loading step.
            step.Maximum = unit.LoadBlocks.Count;
            // Six orientation numbers, 0 to 5, which Turn compares with a block's LocType.
            orientation.Items.AddRange(Enumerable.Range(0, 6).Cast<object>().ToArray());
            orientation.SelectedIndex = 0;
            var tools = new FlowLayoutPanel { Dock = DockStyle.Top, Height = 32 };
            tools.Controls.Add(new Label { Text = ApplicationStrings.ViewFrom, AutoSize = true });
            tools.Controls.Add(direction);
            tools.Controls.Add(new Label { Text = ApplicationStrings.Step, AutoSize = true });
            tools.Controls.Add(step);
            tools.Controls.Add(new Label { Text = ApplicationStrings.Orientation, AutoSize = true });
            tools.Controls.Add(orientation);
            tools.Controls.Add(DialogForm.Button("TurnButton", ApplicationStrings.Turn, Turn));
            tools.Controls.Add(DialogForm.Button("UndoButton", ApplicationStrings.Undo, () => Move(done, undone, c => c.UnDo())));
            tools.Controls.Add(DialogForm.Button("RedoButton", ApplicationStrings.Redo, () => Move(undone, done, c => c.ReDo())));
            Controls.Add(picture);
            Controls.Add(Blocks);
            Controls.Add(tools);
            // The first picture is drawn when the picture box gets its size.
            picture.SizeChanged += (s, e) => Redraw();
            direction.SelectedIndexChanged += (s, e) => Redraw();
            step.ValueChanged += (s, e) => Redraw();
            Blocks.SelectionChanged += (s, e) => Redraw();
        }

        public RadGridView Blocks { get; }

        public PictureBox Picture
        {
            get { return picture; }
        }

        private LoadBlock SelectedBlock
        {
            get { return Blocks.CurrentRow?.DataBoundItem as LoadBlock; }
        }

        /// <summary>
        /// Draws the unit again at the picture's size.
        /// </summary>
        public void Redraw()
        {
            // Drawing is skipped while the picture is too small or no side is chosen, for example
            // before layout gives the box its size.
            if (picture.Width < 2 || picture.Height < 2 || direction.SelectedItem == null)
                return;
            RenderState state = step.Value == 0 ? new RenderState(unit) : OpenglDrawImage.StepState(unit, (int)step.Value);
            // The state's active block is marked, and the block picked in the grid is marked only
            // when it is visible at this step.
            if (state.ActivateBlock != null)
                state.SelectedList.Add(state.ActivateBlock);
            if (SelectedBlock != null && state.VisualList.Contains(SelectedBlock))
                state.SelectedList.Add(SelectedBlock);
            // The old image is disposed only after the new one is in place.
            var old = picture.Image;
            picture.Image = OpenglDrawImage.Draw3DImage(unit, state, picture.Width, picture.Height, (ViewDirection)direction.SelectedItem);
            old?.Dispose();
        }

        private void Turn()
        {
            LoadBlock block = SelectedBlock;
            // No command is made without a picked block or when the orientation would stay the
            // same.
            if (block == null || block.LocType == (int)orientation.SelectedItem)
                return;
            // The command holds the unit, the block, the old and new LocType and the Redraw
            // callback.
            var command = new ChangeLocTypeCommand(unit, block, block.LocType, (int)orientation.SelectedItem, Redraw);
            command.ReDo();
            done.Push(command);
            // A new turn clears the redo stack, so redo never applies a command made before later
            // turns.
            undone.Clear();
        }

        private static void Move(Stack<ICommand> from, Stack<ICommand> to, Action<ICommand> act)
        {
            // Nothing happens when there is nothing to undo or redo.
            if (from.Count == 0)
                return;
            ICommand command = from.Pop();
            act(command);
            to.Push(command);
        }
    }
}
