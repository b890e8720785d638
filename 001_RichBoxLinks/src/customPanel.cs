/*
 * One row of a filter builder: an AND/OR box, a field box, an operator box, a value box and an X
 * button, laid out left to right. The child controls are created only in OnCreateControl, so the
 * properties that expose them are null before that. Picking a field refills the operator and value
 * lists from public arrays the owner supplies; BuildCurrentSqlString turns the row into a clause
 * such as "AND (Retired = 'True')" and FillGUIWithSqlString parses such a clause back into the
 * boxes. DataChanged is raised on changes in any box and when the row is removed.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;


namespace RichBoxLinks
{
    [ToolboxBitmap(typeof(RichBoxLinks.customPanel)), ToolboxItem(true)]
    public class customPanel : System.Windows.Forms.Panel
    {
        /// <summary>
        /// Shown names, matched by index to COMBO_FIELDS, which holds the column names used in the
        /// clause: "Date Created" at index 16 becomes DateCreated. Both arrays must keep the same
        /// order and length, and the handlers below pick fields by index into this array.
        /// </summary>
        private string[] COMBO_STRINGS = {	"Started", 
			                                     "Hits",
			                                     "Stars",
			                                     "Finished",
			                                     "Subtype",
                                                 "Retired",
			                                     "Section",
			                                     "Notebook",
			                                     "Device",
			                                     "Minwords",
			                                     "Maxwords",
                                                 "Keywords",
                                                 "Page Type",
                                                 "Name",
                                                 "Status Type",
			                                     "Source",
			                                     "Date Created",
			                                     "Date Edited"
		                                     };
        private string[] COMBO_FIELDS = {	"Started", 
			                                    "Hits",
			                                    "Stars",
			                                    "Finished",
			                                    "Subtype",
			                                    "Retired",
			                                    "Section",
			                                    "Notebook",
			                                    "DeviceType",
			                                    "Minwords",
			                                    "Maxwords",
			                                    "Keywords",
			                                    "Pagetype",
                                                 "Name",
			                                    "StatusType",
			                                    "Source",
			                                    "DateCreated",
			                                    "DateEdited"
		                                     };
        /// <summary>
        /// Values offered for the True/False fields.
        /// </summary>
        private string[] _BOOLEAN = { "True", "False" };
        private string[] ANDOR = { "AND", "OR" };

        private const string LIKE = "LIKE";
        private const string REMOVE = "X";
        private const string EQUAL = "=";
        private const string NOTEQUAL = "<>";
        private const string CATEGORY = "Filter Control Options";
        // our variables for designer settings
        private bool bFirstPanel = false;
        /// <summary>
        /// Value lists the owner fills before a field using them is picked; Devicevalues and
        /// Pagevalues run parallel to Devicetypes and Pagetypes and give the number stored for each
        /// shown name.
        /// </summary>
        public string[] Subtypes;
        public string[] Keywords;
        public string[] Notebooks;
        public string[] Sections;
        public string[] Devicetypes;
        public string[] Pagetypes;
        public string[] Statustypes;
        public int[] Devicevalues;
        public int[] Pagevalues;

        private ComboBox combo;
        private ComboBox operand;
        private ComboBox equals;
        private Button remove;
        private ComboBox andOr;

        /// <summary>
        /// The border is set before the handle exists: changing it later recreates the handle,
        /// and under Mono the old window then sends its messages to the row after X disposes it.
        /// </summary>
        public customPanel()
        {
            this.BorderStyle = BorderStyle.Fixed3D;
        }

        private void InitializeComponent()
        {
            this.SuspendLayout();
            this.AutoSize = true;
            this.BorderStyle = BorderStyle.FixedSingle;
            this.ResumeLayout(false);
        }

        // the designer properties...
        public bool FirstPanel
        {
            get
            {
                return this.bFirstPanel;
            }
            // The first row has no joining word, so its AND/OR box is disabled; the null check
            // covers a set made before OnCreateControl has built the box.
            set
            {
                this.bFirstPanel = value;
                if (andOr != null)
                {
                    if (this.bFirstPanel)
                        andOr.Enabled = false;
                    else
                       andOr.Enabled = true; 
                }
            }
        }


        [Category(CATEGORY)]
        [Description("Combo to choose type of filter expression to use.")]
        [Bindable(true)]
        public ComboBox Combo
        {
            get
            {
                return this.combo;
            }

        }
        [Category(CATEGORY)]
        [Description("The OR or the AND")]
        [Bindable(true)]
        public ComboBox AndOr
        {
            get
            {
                return this.andOr;
            }
            set
            {
                this.andOr = value;
            }

        }
        [Category(CATEGORY)]
        [Description("equal or not equal")]
        [Bindable(true)]
        public ComboBox Operand
        {
            get
            {
                return this.operand;
            }

        }
        [Category(CATEGORY)]
        [Description("value to compare against")]
        [Bindable(true)]
        public ComboBox EqualsResult
        {
            get
            {
                return this.equals;
            }

        }
        [Category(CATEGORY)]
        [Description("value to compare against")]
        [Bindable(true)]
        public Button Remove
        {
            get
            {
                return this.remove;
            }

        }


        /// <summary>
        /// Children are docked Left, and docking places the control furthest back in the z-order
        /// first, so the SendToBack and BringToFront calls below give the order AND/OR, field,
        /// operator, value, X from left to right.
        /// </summary>
        protected override void OnCreateControl()
        {
            base.OnCreateControl();
            // here it is safe to do CreateControl on a child control
            this.Height = 25;

            andOr = new ComboBox();
            andOr.Items.AddRange(this.ANDOR);
            andOr.Text = ANDOR[0];
            andOr.Name = "labelIf";
            andOr.Parent = this;
            andOr.Visible = true;
            andOr.SelectedIndexChanged += new EventHandler(andOr_SelectedIndexChanged);
            // FirstPanel may have been set before the box existed.
            this.FirstPanel = this.bFirstPanel;

            combo = new ComboBox();
            combo.Name = "comboFilterType";
            combo.Parent = this;
            combo.Visible = true;
            combo.Text = "test";

            operand = new ComboBox();
            operand.Name = "operand";
            operand.Parent = this;
            operand.Visible = true;

            equals = new ComboBox();
            equals.Name = "equals";
            equals.Parent = this;
            equals.Visible = true;

            remove = new Button();
            remove.Name = "remove";
            remove.Parent = this;
            remove.Visible = true;
            remove.Text = REMOVE;
            remove.Click += new EventHandler(remove_Click);

            andOr.Width = 50;
            operand.Width = 40;
            remove.Width = 50;

            // The operator box starts with = and <>; combo_SelectedIndexChanged rebuilds the same
            // list whenever the field changes.
            operand.Items.Add(EQUAL);
            operand.Items.Add(NOTEQUAL);
            operand.Text = EQUAL;

            operand.DropDownStyle = ComboBoxStyle.DropDownList;
            combo.DropDownStyle = ComboBoxStyle.DropDownList;
            andOr.DropDownStyle = ComboBoxStyle.DropDownList;
            combo.SelectedIndexChanged += new EventHandler(combo_SelectedIndexChanged);
            operand.SelectedIndexChanged += new EventHandler(operand_SelectedIndexChanged);
            equals.SelectedIndexChanged += new EventHandler(equals_SelectedIndexChanged);
            this.andOr.Dock = DockStyle.Left;
            this.combo.Dock = DockStyle.Left;
            this.operand.Dock = DockStyle.Left;
            this.equals.Dock = DockStyle.Left;
            this.remove.Dock = DockStyle.Left;
            this.equals.Sorted = true;
            this.combo.SendToBack();
            this.andOr.SendToBack();
            this.equals.BringToFront();
            this.remove.BringToFront();
            this.combo.Sorted = true;
            // The combo is sorted, so the first field is chosen by its name, COMBO_STRINGS[5],
            // and not by its position in the sorted display list.
            this.combo.Items.AddRange(COMBO_STRINGS);
            this.combo.SelectedItem = COMBO_STRINGS[5];
            // Running the field handler fills the value box with True and False, since Retired is
            // one of the True/False fields; DataChanged is then raised with the field box as
            // sender.
            combo_SelectedIndexChanged(combo, null);
            if (DataChanged != null)
                DataChanged(combo, null);
        }

        /// <summary>
        /// A change of joining word is reported with the field box as sender, not the AND/OR box.
        /// </summary>
        private void andOr_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            if (DataChanged != null)
                DataChanged(combo, null);
        }


        private void equals_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            if (DataChanged != null)
                DataChanged(sender, null);
        }
        private void operand_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            if (DataChanged != null)
                DataChanged(sender, null);
        }
        /// <summary>
        /// The operator list is reset to = and &lt;&gt; on every field change, because only
        /// Keywords swaps it for LIKE; the value list is cleared, so fields without a list of their
        /// own (Minwords, Maxwords, Name, Source and the two dates) leave a free-text value box.
        /// </summary>
        private void combo_SelectedIndexChanged(object sender, System.EventArgs e)
        {

            ComboBox cptrSender = (sender as ComboBox);
            string sOption = cptrSender.Text;
            equals.Items.Clear();

            operand.Items.Clear();
            operand.Items.Add(EQUAL);
            operand.Items.Add(NOTEQUAL);
            operand.Text = EQUAL;

            // Indices 0, 1, 2, 3 and 5 are Started, Hits, Stars, Finished and Retired, which take
            // True or False; True is preselected.
            if (sOption == COMBO_STRINGS[0] ||
                sOption == COMBO_STRINGS[1] ||
                sOption == COMBO_STRINGS[2] ||
                sOption == COMBO_STRINGS[3] ||
                sOption == COMBO_STRINGS[5]
               )
            {
                equals.Text = "";
                equals.Items.AddRange(_BOOLEAN);
                equals.Text = _BOOLEAN[0];
            }
            else if (sOption == COMBO_STRINGS[4])
            {
                // Subtypes is the only list checked for null; Sections, Notebooks, Devicetypes,
                // Keywords, Pagetypes and Statustypes must be set before their fields are chosen,
                // as AddRange throws on a null array.
                if (Subtypes != null)
                {
                    equals.Items.Clear();
                    equals.Items.AddRange(Subtypes);
                    equals.Text = "";
                }
            }
            else if (sOption == COMBO_STRINGS[6])
            {
                equals.Items.Clear();
                equals.Items.AddRange(Sections);
                equals.Text = "";
            }
            else if (sOption == COMBO_STRINGS[7])
            {
                equals.Items.Clear();
                equals.Items.AddRange(Notebooks);
                equals.Text = "";
            }
            else if (sOption == COMBO_STRINGS[8])
            {
                equals.Items.Clear();
                equals.Items.AddRange(Devicetypes);
                equals.Text = "";
            }
            else if (sOption == COMBO_STRINGS[9] ||
            sOption == COMBO_STRINGS[10]
                    )
            {
            }
            else if (sOption == COMBO_STRINGS[11])
            {
                // Keywords compares with LIKE only; BuildCurrentSqlString wraps the value in
                // asterisks to suit it.
                operand.Items.Clear();
                operand.Items.Add(LIKE);
                operand.Text = LIKE;

                equals.Items.Clear();
                equals.Items.AddRange(Keywords);
                equals.Text = "";
            }
            else if (sOption == COMBO_STRINGS[12])
            {
                equals.Items.Clear();
                equals.Items.AddRange(Pagetypes);
                equals.Text = "";
            }
            else if (sOption == COMBO_STRINGS[13])
            {
            }
            else if (sOption == COMBO_STRINGS[15])
            {
                //nothing to do
            }
            else if (sOption == COMBO_STRINGS[14])
            {
                equals.Items.Clear();
                equals.Items.AddRange(Statustypes);
                equals.Text = "";
            }

            // Raised with the panel itself as sender, unlike the other change handlers.
            if (DataChanged != null)
                DataChanged(this, null);
        }
        /// <summary>
        /// Linear search of the shown names; the matching number is returned as text, and a name
        /// not in the list comes back unchanged. With types {"A","B"} and values {3,7}, "B" gives
        /// "7"; values must be at least as long as types.
        /// </summary>
        private string GetEnumValue(string[] types, int[] values, string sLookup)
        {
            for (int i = 0; i < types.Length; i++)
            {
                if (types[i] == sLookup)
                {
                    sLookup = values[i].ToString();
                    return sLookup;
                }
            }
            return sLookup;
        }
        /// <summary>
        /// The reverse of GetEnumValue: the trimmed input is compared with each number as text, so
        /// " 7" gives "B" with the arrays above; with no match the input is returned as it came,
        /// untrimmed.
        /// </summary>
        private string EnumLookupType(string[] types, int[] values, string sLookup)
        {
            for (int i = 0; i < types.Length; i++)
            {
                if (values[i].ToString() == sLookup.Trim())
                {
                    sLookup = types[i].ToString();
                    return sLookup;
                }
            }
            return sLookup;
        }
        /// <summary>
        /// Returns an empty string when the field, value or operator is empty, so an unfinished row
        /// adds nothing. A Retired row set to True that is not first and joined with AND gives "AND
        /// (Retired = 'True')"; the first row gives "(Retired = 'True')".
        /// </summary>
        public string BuildCurrentSqlString()
        {
            if (this.combo.Text == "" || this.equals.Text == "" || this.operand.Text == "")
                return "";
            string sResult = this.combo.Text;
            // convert combo string into actual SQL string
            for (int i = 0; i < this.COMBO_STRINGS.Length; i++)
            {
                string sTemp = COMBO_STRINGS[i];
                if (sTemp == this.combo.Text)
                {
                    // If the shown name is not in COMBO_STRINGS, the shown text itself is used as
                    // the column.
                    sResult = COMBO_FIELDS[i];
                    break;
                }
            }

            string sFinal = equals.Text;
            // too chicken to run static func on all compares - lets just go for final selects for devicetype and pagetype
            if (this.combo.Text == this.COMBO_STRINGS[8])
            {
                sFinal = GetEnumValue(this.Devicetypes, this.Devicevalues, sFinal);
            }
            if (this.combo.Text == this.COMBO_STRINGS[12])
            {
                sFinal = GetEnumValue(this.Pagetypes, this.Pagevalues, sFinal);
            }
            // get the keywords for search
            if (this.combo.Text == this.COMBO_STRINGS[11])
            {
                // The keyword note becomes *note*, the pattern form used with LIKE.
                sFinal = "*" + sFinal + "*";
            }
            // Single quotes are doubled so the value stays inside its quotes: O'Neil is written as
            // 'O''Neil'.
            sFinal = sFinal.Replace("'", "''");
            string sValue = "(" + sResult + " " + this.operand.Text + " '" + sFinal + "')";

            if (this.FirstPanel == false)
            {
                sValue = this.andOr.Text + " " + sValue;
            }



            return sValue;
        }

        /// <summary>
        /// sSql must be one bracketed clause without its joining word, which comes in through
        /// nAndOr: 0 selects AND and any other value OR. A null or empty clause leaves the row as
        /// it is.
        /// </summary>
        public void FillGUIWithSqlString(string sSql, int nAndOr)
        {
            if (sSql == null || sSql == "")
                return;

            // find the equals
            string sLeft = "";
            string sCompare = "";
            string sRight = "";

            // Only the outer brackets are dropped here; the quotes round the value come off below,
            // so a value that holds brackets or quotes comes back as it was built.
            sSql = sSql.Trim();
            if (sSql.StartsWith("(") && sSql.EndsWith(")"))
                sSql = sSql.Substring(1, sSql.Length - 2);
            sSql = sSql.Trim();
            int nIndex = -1;
            int nCompareLength = 2;
            // Operators are searched in the order =, <>, <=, >, LIKE, and the first one found is
            // used.
            nIndex = sSql.IndexOf(EQUAL);
            if (nIndex > -1)
            {
                sCompare = EQUAL;
                nCompareLength = 2;
            }
            else
            {
                nIndex = sSql.IndexOf(NOTEQUAL);
                if (nIndex > -1)
                {
                    sCompare = NOTEQUAL;
                    nCompareLength = 2;
                }
                else
                {
                    nIndex = sSql.IndexOf("<=");
                    if (nIndex > -1)
                    {
                        sCompare = "<=";
                        nCompareLength = 2;
                    }
                    else
                    {
                        nIndex = sSql.IndexOf(">");
                        if (nIndex > -1)
                        {
                            sCompare = ">";
                            nCompareLength = 1;
                        }
                        else
                        {
                            nIndex = sSql.IndexOf(LIKE);
                            sCompare = LIKE;
                            nCompareLength = 4;
                        }
                    }
                }
            }
            // The left side ends one character before the operator and the right side starts
            // nCompareLength characters after it, skipping the operator and the blank that
            // follows. For "Retired = 'True'" the = is at 8, so sLeft is "Retired" and sRight is
            // "'True'". If no operator is found nIndex is -1 and Substring throws
            // ArgumentOutOfRangeException.
            sLeft = sSql.Substring(0, nIndex - 1);
            sRight = sSql.Substring(nIndex + nCompareLength, sSql.Length - nIndex - nCompareLength);
            sLeft = sLeft.Trim();
            sRight = sRight.Trim();
            // The quotes round the value go and doubled quotes are single again; LIKE also drops
            // the asterisks that BuildCurrentSqlString put round a keyword.
            if (sRight.Length > 1 && sRight.StartsWith("'") && sRight.EndsWith("'"))
                sRight = sRight.Substring(1, sRight.Length - 2).Replace("''", "'");
            if (sCompare == LIKE)
                sRight = sRight.Trim('*');
            // An unknown column leaves the field box as it was. Setting Text on the DropDownList
            // field box selects the item, and a changed selection runs combo_SelectedIndexChanged,
            // which refills the value and operator lists, so those boxes are filled only after
            // this.
            for (int i = 0; i < this.COMBO_FIELDS.Length; i++)
            {
                if (COMBO_FIELDS[i] == sLeft)
                {
                    combo.Text = COMBO_STRINGS[i];
                    break;
                }
            }

            // too chicken to write a reverse hash function so write a func to return the string and enumeration to search for
            if (this.combo.Text == this.COMBO_STRINGS[8])
            {
                sRight = this.EnumLookupType(this.Devicetypes, this.Devicevalues, sRight);
            }
            if (this.combo.Text == this.COMBO_STRINGS[12])
            {
                sRight = this.EnumLookupType(this.Pagetypes, this.Pagevalues, sRight);
            }
            equals.Text = sRight;

            operand.Text = sCompare;
            if (nAndOr == 0)
                this.andOr.Text = ANDOR[0];
            else
                this.andOr.Text = ANDOR[1];

        }



        /// <summary>
        /// Clears the boxes first, so BuildCurrentSqlString returns an empty string for this row if
        /// a DataChanged handler rebuilds the filter, then raises DataChanged with the X button as
        /// sender while the row still exists, and finally disposes the panel, which also removes it
        /// from its parent's controls.
        /// </summary>
        private void remove_Click(object sender, System.EventArgs e)
        {
            this.andOr.Text = "";
            this.combo.Text = "";
            this.equals.Text = "";
            this.operand.Text = "";
            if (DataChanged != null)
                DataChanged(sender, null);
            this.Dispose();

        }

		public delegate void CustomEventHandler(object sender, CustomEventArgs e);
		/// <summary>
		/// Carries a text message; the handlers in this class pass null instead of an instance.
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
