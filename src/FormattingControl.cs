using System;
using System.Windows.Forms;
using System.Drawing;
using System.Reflection;
using UlsGump.Column;

namespace UlsGump
{
    /// <summary>
    /// Provides a control that strives to make editing and creating of <see cref="UlsFormat"/>s easy.
    /// </summary>
    public partial class FormattingControl : UserControl
    {
        /// <summary>
        /// Text we store at index 0 in the column combo box.
        /// </summary>
        private const string EntireRow = "[Entire Row]";
        /// <summary>
        /// Item 0 of each colour combo is this exact string instance. Selection tests use
        /// ReferenceEquals, so an equal string built elsewhere is not treated as "no colour".
        /// </summary>
        private const string NoColor = "[No Color]";

        #region Member variables
        /// <summary>
        /// The format we are maintaining.
        /// </summary>
        private UlsFormat m_ulsFormat;

        /// <summary>
        /// Set if we should suppress changes to the color selection boxes.
        /// </summary>
        private bool m_suppressColorSelectionChange;
        #endregion

        /// <summary>
        /// Initializes a new instance of the <see cref="FormattingControl"/> class.
        /// </summary>
        public FormattingControl()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Gets or sets the format this edit control should modify.
        /// </summary>
        public UlsFormat UlsFormat
        {
            get { return m_ulsFormat; }
            set
            {
                m_ulsFormat = value;

                // Enable or disable the control depending on set value
                Enabled = (m_ulsFormat != null);

                // Update to reflect the new format
                UpdateControl();
            }
        }

        /// <summary>
        /// Makes sure the UI reflects the current values in the <see cref="UlsFormat"/> instance.
        /// </summary>
        private void UpdateControl()
        {
            if (UlsFormat == null)
            {
                filterGrid.FilterGroup = null;
                return;
            }
            
            filterGrid.FilterGroup = UlsFormat.FilterGroup;

            // Until Load has filled the combos there is nothing to select; Load calls this again.
            if (columnCombo.Items.Count == 0)
                return;
            
            // Color combo boxes
            m_suppressColorSelectionChange = true;
            try
            {
                // ForeColor is never null, so this selects the derived black or white and never
                // NoColor.
                foreColorCombo.SelectedItem = UlsFormat.ForeColor == null ? NoColor : (object)UlsFormat.ForeColor;
                backColorCombo.SelectedItem = UlsFormat.BackColor == null ? NoColor : (object)UlsFormat.BackColor;
            }
            finally
            {
                m_suppressColorSelectionChange = false;
            }
            
            // Column Combo Box
            if( UlsFormat.Column == null )
            {
                columnCombo.SelectedIndex = 0;
            }
            else
            {
                // Selecting by object only works if the format holds the same column instance that
                // was added to the combo. If not, the selection stays where it was.
                columnCombo.SelectedItem = UlsFormat.Column;
            }
            
            // Sample text update
            UpdateSampleText();
        }

        /// <summary>
        /// Fired when a background or foreground color combo box should draw an item.
        /// </summary>
        /// <param name="sender">The combo box that wants the item drawn.</param>
        /// <param name="e">Event args describing what should be drawn.</param>
        private void ColorCombo_DrawItem(object sender, DrawItemEventArgs e)
        {
            ComboBox theCombo = sender as ComboBox;

            // Draw background
            if (e.Index < 0)
            {
                e.DrawBackground();
                return;
            }

            Rectangle updateRect = e.Bounds;

            // Create a bitmap we can draw on
            using (Image image = new Bitmap(updateRect.Width, e.Bounds.Height))
                using (Graphics g = Graphics.FromImage(image))
                {
                    Color color = Color.White;
                    string text = NoColor;

                    // Items other than NoColor are boxed Color values. NoColor is drawn with a
                    // white swatch.
                    if (!ReferenceEquals(theCombo.Items[e.Index], NoColor))
                    {
                        color = (Color)theCombo.Items[e.Index];
                        text = color.ToKnownColor().ToString();
                    }

                    RectangleF rect = new RectangleF(0f, 0f, e.Bounds.Width, e.Bounds.Height);

                    // First draw the background
                    using (Brush brush = new SolidBrush(color))
                        g.FillRectangle(brush, rect);

                    Color foreground = Utils.UseLightForeground(color) ? Color.White : Color.Black;
                    // Second draw the text
                    using (Brush brush = new SolidBrush(foreground))
                        g.DrawString(text, e.Font, brush, rect.Left, rect.Top);

                    // And draw the completed bitmap representing the entire cell
                    e.Graphics.DrawImage(image, e.Bounds.Left, e.Bounds.Top);
                    
                    // Also draw focus rectangle if necessary 
                    if (e.Index == theCombo.SelectedIndex)
                        e.DrawFocusRectangle();
                }
        }

        /// <summary>
        /// Fired when the control loads.
        /// </summary>
        /// <param name="sender">The control that fired the event.</param>
        /// <param name="e">Localized event arguments.</param>
        private void FormattingControl_Load(object sender, EventArgs e)
        {
            // Fill the color combos with colors
            FillComboWithColors(foreColorCombo);
            FillComboWithColors(backColorCombo);

            // Fill the column combo box with predefined data
            // The items at index 0 should be always that control "values apply to the whole row"
            columnCombo.Items.Add(EntireRow);

            // Columns go after "[Entire Row]", so combo index i - 1 maps to the column list, and
            // index 0 always means a null column.
            foreach (UlsColumn column in Program.Gumplication.Columns.GetBasicColumns())
                columnCombo.Items.Add(column);

            // A format set before Load is shown now, without losing its column.
            if (UlsFormat == null)
                columnCombo.SelectedIndex = 0;
            else
                UpdateControl();
        }
        /// <summary>
        /// Fills a combo box with all available system colors.
        /// </summary>
        /// <param name="combo">The combo box to fill.</param>
        private void FillComboWithColors(ComboBox combo)
        {
            // Change draw mode to our type
            combo.DrawMode = DrawMode.OwnerDrawFixed;
            combo.Items.Add(NoColor);
            // Get all available colors in system
            Type colorType = typeof(Color);   // Use this type to get the properties that holds the colors
            PropertyInfo[] properties = colorType.GetProperties(BindingFlags.Static | BindingFlags.Public);

            foreach (PropertyInfo property in properties)
            {
                if (property.PropertyType == typeof(Color))
                {
                    Color color = (Color)property.GetValue(null, null);

                    // Only fully opaque colours are listed, which drops Transparent.
                    if (color.A == 255)
                    {
                        combo.Items.Add(color);
                    }
                }
            }
        }
        /// <summary>
        /// Fired when the color seleciton changes.
        /// </summary>
        /// <param name="sender">The object that sent the event.</param>
        /// <param name="e">Arguments regarding the event.</param>
        private void ColorCombo_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The sample is refreshed even when suppressed, so it always matches what the combos
            // show.
            if (!m_suppressColorSelectionChange)
            {
                UpdateFormatColors();
            }

            UpdateSampleText();
        }

        private void UpdateSampleText()
        {
            // Update text color as well
            if (backColorCombo.SelectedIndex > 0)
            {
                sampleLabel.BackColor = (Color)backColorCombo.SelectedItem;
            }
            else
            {
                sampleLabel.BackColor = Color.White;
            }

            sampleLabel.ForeColor = Utils.UseLightForeground(sampleLabel.BackColor) ? Color.White : Color.Black;
        }
        /// <summary>
        /// Updates the formatting colors depending on the current state of the controls.
        /// </summary>
        private void UpdateFormatColors()
        {
                // This runs only when the user changes a selection, so UlsFormat is expected to be
                // non-null. The control is disabled when there is no format.
                UlsFormat.ForeColor = ReferenceEquals(foreColorCombo.SelectedItem, NoColor) ? null : (Color?)foreColorCombo.SelectedItem;
                UlsFormat.BackColor = ReferenceEquals(backColorCombo.SelectedItem, NoColor) ? null : (Color?)backColorCombo.SelectedItem;
        }

        private void columnCombo_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (UlsFormat == null)
                return;

            if (columnCombo.SelectedIndex == 0)
                UlsFormat.Column = null;
            else
                UlsFormat.Column = (UlsColumn)columnCombo.SelectedItem;
        }

        private void panel1_Paint(object sender, PaintEventArgs e)
        {

        }
    }
}
