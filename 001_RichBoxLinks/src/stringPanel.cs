/*
 * Edits a list of strings: a text box, an Add Item button and a Remove Selected Item button sit in
 * a strip above a list box. The owner hands in the strings through StringList, before or after the
 * control is created, and reads the edited set back from it; each add or remove copies the list's
 * items into a new array. With ForKeywords the list allows several selections and a double-click
 * raises DataChanged.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace RichBoxLinks
{
    [ToolboxBitmap(typeof(RichBoxLinks.stringPanel))]
    [ToolboxItem(true)]
    public class stringPanel : System.Windows.Forms.Panel
    {
        /// <summary>
        /// After each add or remove this holds a new array in the list's current order; the array
        /// the owner passed in is not changed.
        /// </summary>
        private string[] stringList;
        private bool forKeywords = false;
        private TextBox addText;
        private ListBox list;
        private Button addTextButton;
        private Button removeFromListButton;
        private Panel innerPanel;

        [Category("StringPanel")]
		[Description("The list of strings sent in and returned with modifications")]
        [Bindable(true)]
		public string[] StringList
        {
			get
			{	
                return this.stringList;
			}
			set
			{
                // Setting this before the control is created only stores the array.
                // OnCreateControl fills the list from it once the list exists.
                stringList = value;
                // Sorting reorders the list but not stringList, so the getter returns the owner's
                // order until the next add or remove.
                if (list != null)
                {
                    list.Items.Clear();
                    list.Items.AddRange(stringList);
                    list.Sorted = true;
                }
			}
        }


        [Category("StringPanel")]
		[Description("If true then double click 'exit' is enabled and the strings in the list can be multi-selected")]
        [Bindable(true)]
		public bool ForKeywords
        {
			get
			{	
                return this.forKeywords;
			}
			set
			{
                forKeywords = value;
                // MultiSimple lets each click toggle an item on or off; One allows a single
                // selection. Before the list exists only the flag is stored, and OnCreateControl
                // applies it.
                if (list != null)
                {
                    if (forKeywords == false)
                        list.SelectionMode = SelectionMode.One;
                    else
                        list.SelectionMode = SelectionMode.MultiSimple;
                }
			}
        }

        /// <summary>
        /// Setting this or the control properties below only replaces the field; the new control is
        /// not parented or wired to a handler, and OnCreateControl replaces it with its own.
        /// </summary>
        [Category("StringPanel")]
		[Description("If true then double click 'exit' is enabled and the strings in the list can be multi-selected")]
        [Bindable(true)]
		public TextBox AddText
        {
			get
			{	
                return this.addText;
			}
			set
			{
                addText = value;
			}
        }
        [Category("StringPanel")]
		[Description("If true then double click 'exit' is enabled and the strings in the list can be multi-selected")]
        [Bindable(true)]
		public ListBox List
        {
			get
			{	
                return this.list;
			}
			set
			{
                list = value;
			}
        }
        [Category("StringPanel")]
		[Description("If true then double click 'exit' is enabled and the strings in the list can be multi-selected")]
        [Bindable(true)]
		public Button AddTextButton
        {
			get
			{	
                return this.addTextButton;
			}
			set
			{
                addTextButton = value;
			}
        }
        [Category("StringPanel")]
		[Description("If true then double click 'exit' is enabled and the strings in the list can be multi-selected")]
        [Bindable(true)]
		public Button RemoveFromListButton
        {
			get
			{	
                return this.removeFromListButton;
			}
			set
			{
                removeFromListButton = value;
			}
        }
        [Category("StringPanel")]
		[Description("If true then double click 'exit' is enabled and the strings in the list can be multi-selected")]
        [Bindable(true)]
		public Panel InnerPanel
        {
			get
			{	
                return this.innerPanel;
			}
			set
			{
                innerPanel = value;
			}
        }


        /// <summary>
        /// The strip is sent to the back so it is docked first and takes the top 25 pixels before
        /// the list fills the rest; inside it the text box is sent back to sit leftmost with the
        /// Add button to its right, while the remove button docks on the right edge.
        /// </summary>
        protected override void OnCreateControl()
        {
            base.OnCreateControl();
            // here it is safe to do CreateControl on a child control

            innerPanel = new Panel();
            innerPanel.Name = "innerPanel";
            innerPanel.Parent = this;
            innerPanel.Visible = true;
            innerPanel.BorderStyle = BorderStyle.Fixed3D;
            innerPanel.Dock = DockStyle.Top;

            addText = new TextBox();
            addText.Name = "addText";
            addText.Parent = innerPanel;
            addText.Visible = true;

            addTextButton = new Button();
            addTextButton.Name = "addTextButton";
            addTextButton.Parent = innerPanel;
            addTextButton.Click += new EventHandler(addTextButton_Click);
            addTextButton.Visible = true;
            addTextButton.Text = "Add Item";

            removeFromListButton = new Button();
            removeFromListButton.Name = "removeFromList";
            removeFromListButton.Parent = innerPanel;
            removeFromListButton.Click += new EventHandler(removeFromListButton_Click);
            removeFromListButton.Visible = true;
            removeFromListButton.Text = "Remove Selected Item";

            list = new ListBox();
            list.Name = "list";
            list.Parent = this;
            list.Visible = true;
            list.Dock = DockStyle.Fill;
            list.DoubleClick += new EventHandler(list_DoubleClick);

            this.addTextButton.Dock = DockStyle.Left;
            this.addText.Dock = DockStyle.Left;
            this.addText.SendToBack();
            this.innerPanel.SendToBack();
            this.removeFromListButton.Dock = DockStyle.Right;

            this.addText.Width = 125;
            this.addTextButton.Width = 150;
            this.removeFromListButton.Width = 150;
            this.innerPanel.Height = 25;

            if (this.forKeywords == false)
                list.SelectionMode = SelectionMode.One;
            else
                list.SelectionMode = SelectionMode.MultiSimple;
            // Runs the setter again now that the list exists, so strings set before creation are
            // shown and sorted.
            if (this.stringList != null)
                this.StringList = this.stringList;
        }

        private void list_DoubleClick(object sender, EventArgs e)
        {
            // With ForKeywords, double-clicking an item raises DataChanged with a null sender and
            // null args, so handlers must not read either of them.
            if (DataChanged != null && this.forKeywords)
            {
                DataChanged(null, null);
            }
        }

        private void removeFromListButton_Click(object sender, EventArgs e)
        {
            // Only SelectedItem is removed, even when several items are selected in ForKeywords
            // mode; with nothing selected the click does nothing.
            if (this.list.SelectedItem != null)
            {
                this.list.Items.Remove(this.list.SelectedItem);
                this.stringList = new string[this.list.Items.Count];
                this.list.Items.CopyTo(this.stringList, 0);
            }
        }

        private void addTextButton_Click(object sender, EventArgs e)
        {
            string sTemp;
            sTemp = this.addText.Text;
            // Empty text and text already in the list are ignored; the text box is cleared in
            // every case.
            if (sTemp != null && sTemp != "")
            {
                if (this.list.Items.IndexOf(sTemp) == -1)
                {
                    this.list.Items.Add(sTemp);
                    this.stringList = new string[this.list.Items.Count];
                    this.list.Items.CopyTo(this.stringList, 0);
                    // The index is looked up after adding because, once StringList has made the
                    // list sorted, the new item lands in sort order rather than at the end.
                    this.list.SelectedIndex = this.list.Items.IndexOf(sTemp);
                }
            }
            this.addText.Text = "";
        }

		public delegate void CustomEventHandler(object sender, CustomEventArgs e);

		/// <summary>
		/// Carries a text message; the double-click in this class raises DataChanged with null
		/// instead.
		/// </summary>
		public class CustomEventArgs : EventArgs
		{
			private string sMessage;

			public CustomEventArgs(string sMessage)
			{
				this.sMessage = sMessage;
			}

			public string Message { get{ return sMessage; } }
		}

		public virtual event CustomEventHandler DataChanged;

		/// <summary>
		/// Raises DataChanged with the panel as sender and the given args.
		/// </summary>
		protected void OnDataChange(CustomEventArgs e)
		{

			if (DataChanged != null)
			{
				DataChanged(this, e);
			}
		}


    }
}
