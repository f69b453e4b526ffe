/*
 * Shows a modal dialog that replaces the standard message box and lets callers rename buttons,
 * attach tooltips and add up to three check boxes under the buttons. A constructor runs
 * InitializeClass. InitializeClass builds the controls, mirrors the layout for right-to-left UI
 * cultures and loads default button captions from user32.dll string resources. It then picks the
 * icon, maps the chosen MessageBoxButtons set onto three fixed buttons, and sets the Enter and Esc
 * buttons and the tab order. Caption and tooltip properties switch on the same stored button set
 * to find the physical button that holds a logical role. ShowDialog reveals check boxes that have
 * text, sizes the message label to the screen and the text, beeps for the icon and runs the form
 * modally.
 */
using System;
using System.Text;
using System.Drawing;
using System.Windows.Forms;
using System.Runtime.InteropServices;

namespace System.Windows.Forms
{
    /// <summary>
    /// The three physical buttons sit left to right as button1, button2 and button3. OK uses
    /// button3 alone. OKCancel, RetryCancel and YesNo use button2 and button3. AbortRetryIgnore and
    /// YesNoCancel use all three. Every caption, tooltip and default-button switch below follows
    /// this one placement, so changing the placement in one method means changing it in all of
    /// them.
    /// </summary>
    internal class MessageBoxEx : Form
    {
        #region Private Attributes

        /// <summary>
        /// Holds this same instance typed as Form. ShowDialog calls through it so the call binds to
        /// Form.ShowDialog rather than to the hiding method at the end of the class. Dispose clears
        /// it.
        /// </summary>
        private Form _thisForm;
        /// <summary>
        /// Set once by InitializeClass. Every caption and tooltip property switches on it, so it
        /// decides which properties throw and which button each one writes to.
        /// </summary>
        private MessageBoxButtons _buttons;
        /// <summary>
        /// Read by SetIcon to choose the picture, and again by ShowDialog to decide whether to
        /// beep. None means no picture and no sound.
        /// </summary>
        private MessageBoxIcon _icon;
        /// <summary>
        /// Names a position among the visible buttons, not a physical control. Constructors that
        /// lack this argument pass the unset field, which is Button1.
        /// </summary>
        private MessageBoxDefaultButton _defaultButton;

        /// <summary>
        /// Captions read from user32.dll by LoadSystemText. Each is the fallback whenever the
        /// matching modified caption is null or empty.
        /// </summary>
        private string _systemText_OK;
        private string _systemText_Cancel;
        private string _systemText_Abort;
        private string _systemText_Retry;
        private string _systemText_Ignore;
        private string _systemText_Yes;
        private string _systemText_No;

        /// <summary>
        /// Captions assigned through the public properties. They stay null until a setter runs, so
        /// the getters return the system captions until then.
        /// </summary>
        private string _modifiedText_OK;
        private string _modifiedText_Cancel;
        private string _modifiedText_Abort;
        private string _modifiedText_Retry;
        private string _modifiedText_Ignore;
        private string _modifiedText_Yes;
        private string _modifiedText_No;

        /// <summary>
        /// The outer grid holds the icon in column 0 and the message in column 1 on row 0. The
        /// button panel spans both columns on row 1.
        /// </summary>
        private TableLayoutPanel tableLayoutPanel_Message;
        /// <summary>
        /// The inner grid holds the three buttons on row 0 and the check boxes on rows 1 to 3, each
        /// box spanning all three columns.
        /// </summary>
        private TableLayoutPanel tableLayoutPanel_Buttons;
        private Button button1;
        private Button button3;
        private Button button2;
        /// <summary>
        /// Public so callers can set Text before showing and read Checked afterwards. ShowDialog
        /// displays a box only when its Text is non-empty.
        /// </summary>
        public CheckBox CheckOption1;
        public CheckBox CheckOption2;
        public CheckBox CheckOption3;
        /// <summary>
        /// Created with components, so it is disposed along with them. The tooltip properties
        /// attach text to whichever button currently holds a role.
        /// </summary>
        private ToolTip toolTip;
        private System.ComponentModel.IContainer components;
        /// <summary>
        /// InitializeDialogSize recomputes the label's width and height just before showing. The
        /// auto-sized form then grows or shrinks around the new size.
        /// </summary>
        private Label messageLabel;
        private PictureBox pictureBox;

        // System buttons' constant numbers.
        private const uint OK_CAPTION = 800;
        private const uint CANCEL_CAPTION = 801;
        private const uint ABORT_CAPTION = 802;
        private const uint RETRY_CAPTION = 803;
        private const uint IGNORE_CAPTION = 804;
        private const uint YES_CAPTION = 805;
        private const uint NO_CAPTION = 806;

        /// <summary>
        /// LoadLibrary and FreeLibrary bracket LoadSystemText, which keeps the module handle valid
        /// while LoadString reads from it.
        /// </summary>
        [DllImport("kernel32")]
        private static extern IntPtr LoadLibrary(string lpFileName);

        [DllImport("kernel32")]
        private static extern bool FreeLibrary(IntPtr hModule);

        /// <summary>
        /// Copies the string resource with the given id into lpBuffer, writing at most nBufferMax
        /// characters, and returns the number copied.
        /// </summary>
        [DllImport("user32.dll", CharSet = CharSet.Auto)]
        private static extern int LoadString(IntPtr hInstance, uint uID, StringBuilder lpBuffer, int nBufferMax);

        /// <summary>
        /// Plays the system sound for an icon type. ShowDialog passes the stored MessageBoxIcon
        /// value straight through.
        /// </summary>
        [DllImport("user32.dll", CharSet = CharSet.Auto)]
        private static extern bool MessageBeep(MessageBoxIcon type);

        #endregion

        #region Public Properties

        /// <summary>
        /// The getter returns the caller's caption if one was set, otherwise the system caption.
        /// The setter throws unless the set contains OK. It then writes to button3 for the OK set
        /// and to button2 for OKCancel.
        /// </summary>
        public string OK
        {
            get
            {
                return (!String.IsNullOrEmpty(_modifiedText_OK) ? _modifiedText_OK : _systemText_OK);
            }
            set
            {
                if (_buttons != MessageBoxButtons.OK && _buttons != MessageBoxButtons.OKCancel)
                {
                    throw new SystemException("MessageBoxEx has no OK button. MessageBoxButtons are defined in the contructor.");
                }

                // The raw value is stored even when empty. The getter therefore also reverts to
                // the system caption, matching what the button shows.
                _modifiedText_OK = value;

                string buttonText = value;

                if (String.IsNullOrEmpty(buttonText))
                {
                    buttonText = _systemText_OK;
                }

                switch (_buttons)
                {
                    case MessageBoxButtons.OK:
                        {
                            button3.Text = buttonText;
                        } break;
                    case MessageBoxButtons.OKCancel:
                        {
                            button2.Text = buttonText;
                        } break;
                }
            }
        }

        /// <summary>
        /// Unlike the caption setter, this never throws. When the set has no OK button, the getter
        /// returns String.Empty and the setter does nothing.
        /// </summary>
        public string OK_ToolTip
        {
            get
            {
                switch (_buttons)
                {
                    case MessageBoxButtons.OK:
                        {
                            return toolTip.GetToolTip(button3);
                        }
                    case MessageBoxButtons.OKCancel:
                        {
                            return toolTip.GetToolTip(button2);
                        }
                    default:
                        {
                            return String.Empty;
                        }
                }
            }
            set
            {
                switch (_buttons)
                {
                    case MessageBoxButtons.OK:
                        {
                            toolTip.SetToolTip(button3, value);
                        } break;
                    case MessageBoxButtons.OKCancel:
                        {
                            toolTip.SetToolTip(button2, value);
                        } break;
                }
            }
        }

        /// <summary>
        /// Cancel is always the rightmost button, button3, in the three sets that include it. Any
        /// other set makes the setter throw SystemException.
        /// </summary>
        public string Cancel
        {
            get
            {
                return (!String.IsNullOrEmpty(_modifiedText_Cancel) ? _modifiedText_Cancel : _systemText_Cancel);
            }
            set
            {
                switch (_buttons)
                {
                    case MessageBoxButtons.OKCancel:
                    case MessageBoxButtons.RetryCancel:
                    case MessageBoxButtons.YesNoCancel:
                        {
                            _modifiedText_Cancel = value; 

                            string buttonText = value;
                            
                            if (String.IsNullOrEmpty(buttonText))
                            {
                                buttonText = _systemText_Cancel;
                            }
                            
                            button3.Text = buttonText;
                        } break;
                    default:
                        {
                            throw new SystemException("MessageBoxEx has no Cancel button. MessageBoxButtons are defined in the contructor.");
                        }
                }
            }
        }

        /// <summary>
        /// Reads and writes button3 for the same three sets as Cancel. Other sets return
        /// String.Empty, and their assignments are ignored.
        /// </summary>
        public string Cancel_ToolTip
        {
            get
            {
                switch (_buttons)
                {
                    case MessageBoxButtons.OKCancel:
                    case MessageBoxButtons.RetryCancel:
                    case MessageBoxButtons.YesNoCancel:
                        {
                            return toolTip.GetToolTip(button3);
                        }
                    default:
                        {
                            return String.Empty;
                        }
                }
            }
            set
            {
                switch (_buttons)
                {
                    case MessageBoxButtons.OKCancel:
                    case MessageBoxButtons.RetryCancel:
                    case MessageBoxButtons.YesNoCancel:
                        {
                            toolTip.SetToolTip(button3, value);
                        } break;
                }
            }
        }

        /// <summary>
        /// Only AbortRetryIgnore has Abort, on the leftmost button, button1. Every other set
        /// throws.
        /// </summary>
        public string Abort
        {
            get
            {
                return (!String.IsNullOrEmpty(_modifiedText_Abort) ? _modifiedText_Abort : _systemText_Abort);
            }
            set
            {
                switch (_buttons)
                {
                    case MessageBoxButtons.AbortRetryIgnore:
                        {
                            _modifiedText_Abort = value;

                            string buttonText = value;

                            if (String.IsNullOrEmpty(buttonText))
                            {
                                buttonText = _systemText_Abort;
                            }

                            button1.Text = buttonText;
                        } break;
                    default:
                        {
                            throw new SystemException("MessageBoxEx has no Abort button. MessageBoxButtons are defined in the contructor.");
                        }
                }
            }
        }

        /// <summary>
        /// Targets button1 only for AbortRetryIgnore. In other sets the getter returns String.Empty
        /// and the setter does nothing.
        /// </summary>
        public string Abort_ToolTip
        {
            get
            {
                switch (_buttons)
                {
                    case MessageBoxButtons.AbortRetryIgnore:
                        {
                            return toolTip.GetToolTip(button1);
                        }
                    default:
                        {
                            return String.Empty;
                        }
                }
            }
            set
            {
                switch (_buttons)
                {
                    case MessageBoxButtons.AbortRetryIgnore:
                        {
                            toolTip.SetToolTip(button1, value);
                        } break;
                }
            }
        }

        /// <summary>
        /// Retry sits on button2 in both AbortRetryIgnore and RetryCancel, so a single assignment
        /// covers both sets.
        /// </summary>
        public string Retry
        {
            get
            {
                return (!String.IsNullOrEmpty(_modifiedText_Retry) ? _modifiedText_Retry : _systemText_Retry);
            }
            set
            {
                switch (_buttons)
                {
                    case MessageBoxButtons.AbortRetryIgnore:
                    case MessageBoxButtons.RetryCancel:
                        {
                            _modifiedText_Retry = value; 

                            string buttonText = value;
                            
                            if (String.IsNullOrEmpty(buttonText))
                            {
                                buttonText = _systemText_Retry;
                            }
                            
                            button2.Text = buttonText;
                        } break;
                    default:
                        {
                            throw new SystemException("MessageBoxEx has no Retry button. MessageBoxButtons are defined in the contructor.");
                        }
                }
            }
        }

        public string Retry_ToolTip
        {
            get
            {
                switch (_buttons)
                {
                    case MessageBoxButtons.AbortRetryIgnore:
                    case MessageBoxButtons.RetryCancel:
                        {
                            return toolTip.GetToolTip(button2);
                        }
                    default:
                        {
                            return String.Empty;
                        }
                }
            }
            set
            {
                switch (_buttons)
                {
                    case MessageBoxButtons.AbortRetryIgnore:
                    case MessageBoxButtons.RetryCancel:
                        {
                            toolTip.SetToolTip(button2, value);
                        } break;
                }
            }
        }

        /// <summary>
        /// Ignore is button3 and exists only in AbortRetryIgnore. For that set, the same control is
        /// the Esc button chosen in SetDefaultButton.
        /// </summary>
        public string Ignore
        {
            get
            {
                return (!String.IsNullOrEmpty(_modifiedText_Ignore) ? _modifiedText_Ignore : _systemText_Ignore);
            }
            set
            {
                switch (_buttons)
                {
                    case MessageBoxButtons.AbortRetryIgnore:
                        {
                            _modifiedText_Ignore = value;

                            string buttonText = value;

                            if (String.IsNullOrEmpty(buttonText))
                            {
                                buttonText = _systemText_Ignore;
                            }

                            button3.Text = buttonText;
                        } break;
                    default:
                        {
                            throw new SystemException("MessageBoxEx has no Ignore button. MessageBoxButtons are defined in the contructor.");
                        }
                }
            }
        }

        public string Ignore_ToolTip
        {
            get
            {
                switch (_buttons)
                {
                    case MessageBoxButtons.AbortRetryIgnore:
                        {
                            return toolTip.GetToolTip(button3);
                        }
                    default:
                        {
                            return String.Empty;
                        }
                }
            }
            set
            {
                switch (_buttons)
                {
                    case MessageBoxButtons.AbortRetryIgnore:
                        {
                            toolTip.SetToolTip(button3, value);
                        } break;
                }
            }
        }

        /// <summary>
        /// Yes moves with the set: it is button1 in YesNoCancel but button2 in YesNo. The outer
        /// switch validates the set, and the inner switch then picks the control.
        /// </summary>
        public string Yes
        {
            get
            {
                return (!String.IsNullOrEmpty(_modifiedText_Yes) ? _modifiedText_Yes : _systemText_Yes);
            }
            set
            {
                switch (_buttons)
                {
                    case MessageBoxButtons.YesNo:
                    case MessageBoxButtons.YesNoCancel:
                        {
                            _modifiedText_Yes = value; 

                            string buttonText = value;
                            
                            if (String.IsNullOrEmpty(buttonText))
                            {
                                buttonText = _systemText_Yes;
                            }
                            
                            switch (_buttons)
                            {
                                case MessageBoxButtons.YesNoCancel:
                                    {
                                        button1.Text = buttonText;
                                    } break;
                                case MessageBoxButtons.YesNo:
                                    {
                                        button2.Text = buttonText;
                                    } break;
                            }
                        } break;
                    default:
                        {
                            throw new SystemException("MessageBoxEx has no Yes button. MessageBoxButtons are defined in the contructor.");
                        }
                }
            }
        }

        /// <summary>
        /// Must mirror the placement used by Yes, button1 for YesNoCancel and button2 for YesNo, or
        /// the tip would land on the wrong button.
        /// </summary>
        public string Yes_ToolTip
        {
            get
            {
                switch (_buttons)
                {
                    case MessageBoxButtons.YesNoCancel:
                        {
                            return toolTip.GetToolTip(button1);
                        }
                    case MessageBoxButtons.YesNo:
                        {
                            return toolTip.GetToolTip(button2);
                        }
                    default:
                        {
                            return String.Empty;
                        }
                }
            }
            set
            {
                switch (_buttons)
                {
                    case MessageBoxButtons.YesNoCancel:
                        {
                            toolTip.SetToolTip(button1, value);
                        } break;
                    case MessageBoxButtons.YesNo:
                        {
                            toolTip.SetToolTip(button2, value);
                        } break;
                }
            }
        }

        /// <summary>
        /// No sits one slot right of Yes: button2 in YesNoCancel and button3 in YesNo.
        /// </summary>
        public string No
        {
            get
            {
                return (!String.IsNullOrEmpty(_modifiedText_No) ? _modifiedText_No : _systemText_No);
            }
            set
            {
                switch (_buttons)
                {
                    case MessageBoxButtons.YesNo:
                    case MessageBoxButtons.YesNoCancel:
                        {
                            _modifiedText_No = value;

                            string buttonText = value;

                            if (String.IsNullOrEmpty(buttonText))
                            {
                                buttonText = _systemText_No;
                            }

                            switch (_buttons)
                            {
                                case MessageBoxButtons.YesNoCancel:
                                    {
                                        button2.Text = buttonText;
                                    } break;
                                case MessageBoxButtons.YesNo:
                                    {
                                        button3.Text = buttonText;
                                    } break;
                            }
                        } break;
                    default:
                        {
                            throw new SystemException("MessageBoxEx has no No button. MessageBoxButtons are defined in the contructor.");
                        }
                }
            }
        }

        /// <summary>
        /// Follows the same placement as No. Sets without No return String.Empty and ignore
        /// assignments.
        /// </summary>
        public string No_ToolTip
        {
            get
            {
                switch (_buttons)
                {
                    case MessageBoxButtons.YesNoCancel:
                        {
                            return toolTip.GetToolTip(button2);
                        }
                    case MessageBoxButtons.YesNo:
                        {
                            return toolTip.GetToolTip(button3);
                        }
                    default:
                        {
                            return String.Empty;
                        }
                }
            }
            set
            {
                switch (_buttons)
                {
                    case MessageBoxButtons.YesNoCancel:
                        {
                            toolTip.SetToolTip(button2, value);
                        } break;
                    case MessageBoxButtons.YesNo:
                        {
                            toolTip.SetToolTip(button3, value);
                        } break;
                }
            }
        }

        #endregion

        #region Constructors

        /// <summary>
        /// Passes the still-unset _buttons and _defaultButton fields, which hold OK and Button1
        /// because both enums have those members at zero. The caption comes from AssemblyTitle.
        /// </summary>
        public MessageBoxEx(string message)
        {
            InitializeClass(message, AssemblyTitle, MessageBoxIcon.None, _buttons, _defaultButton);
        }

        /// <summary>
        /// With no icon, SetIcon hides the picture box, and ShowDialog plays no beep.
        /// </summary>
        public MessageBoxEx(string message, string title)
        {
            InitializeClass(message, title, MessageBoxIcon.None, _buttons, _defaultButton);
        }

        public MessageBoxEx(string message, string title, MessageBoxIcon icon)
        {
            InitializeClass(message, title, icon, _buttons, _defaultButton);
        }

        /// <summary>
        /// The default button comes from the unset field, so it is Button1, the first visible
        /// button.
        /// </summary>
        public MessageBoxEx(string message, string title, MessageBoxButtons buttons, MessageBoxIcon icon)
        {
            InitializeClass(message, title, icon, buttons, _defaultButton);
        }

        public MessageBoxEx(string message, string title, MessageBoxButtons buttons, MessageBoxIcon icon, MessageBoxDefaultButton defaultButton)
        {
            InitializeClass(message, title, icon, buttons, defaultButton);
        }

        #endregion

        #region InitializeClass()

        /// <summary>
        /// The order matters. Controls must exist before any text is set. LoadSystemText must run
        /// before SetButtonTextAndVisibility, whose property getters fall back to the system
        /// captions. SetDefaultButton assumes the placement that SetButtonTextAndVisibility has
        /// just made.
        /// </summary>
        private void InitializeClass(string message, string title, MessageBoxIcon icon, MessageBoxButtons buttons, MessageBoxDefaultButton defaultButton)
        {
            InitializeComponent();

            // For a right-to-left UI culture, both text direction and layout are mirrored.
            // Otherwise RightToLeft is inherited, and layout mirroring stays off.
            bool isRTL = System.Globalization.CultureInfo.CurrentUICulture.TextInfo.IsRightToLeft;
            this.RightToLeft = (isRTL ? System.Windows.Forms.RightToLeft.Yes : System.Windows.Forms.RightToLeft.Inherit);
            this.RightToLeftLayout = isRTL;

            _thisForm = this;

            _buttons = buttons;
            _icon = icon;
            _defaultButton = defaultButton;

            this.Text = title;
            messageLabel.Text = message;

            LoadSystemText();
            SetIcon();
            SetButtonTextAndVisibility();
            SetDefaultButton();
        }

        #endregion

        #region Dispose()

        /// <summary>
        /// components is always created in InitializeComponent, so after construction this branch
        /// runs whenever disposing is true. It releases the tooltip and drops the self-reference.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                _thisForm = null;
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #endregion

        #region InitializeComponent()

        /// <summary>
        /// Builds the control tree with layout suspended. Positions and sizes set here are only
        /// starting values: AutoSize and InitializeDialogSize replace them. The button panel's
        /// first column takes all spare width, which pushes the buttons to the right. The check
        /// boxes start hidden until ShowDialog sees their Text.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.tableLayoutPanel_Message = new System.Windows.Forms.TableLayoutPanel();
            this.tableLayoutPanel_Buttons = new System.Windows.Forms.TableLayoutPanel();
            this.button1 = new System.Windows.Forms.Button();
            this.button2 = new System.Windows.Forms.Button();
            this.button3 = new System.Windows.Forms.Button();
            this.CheckOption3 = new System.Windows.Forms.CheckBox();
            this.CheckOption2 = new System.Windows.Forms.CheckBox();
            this.CheckOption1 = new System.Windows.Forms.CheckBox();
            this.pictureBox = new System.Windows.Forms.PictureBox();
            this.messageLabel = new System.Windows.Forms.Label();
            this.toolTip = new System.Windows.Forms.ToolTip(this.components);
            this.tableLayoutPanel_Message.SuspendLayout();
            this.tableLayoutPanel_Buttons.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox)).BeginInit();
            this.SuspendLayout();
            // 
            // tableLayoutPanel_Message
            // 
            this.tableLayoutPanel_Message.AutoSize = true;
            this.tableLayoutPanel_Message.ColumnCount = 2;
            this.tableLayoutPanel_Message.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanel_Message.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel_Message.Controls.Add(this.tableLayoutPanel_Buttons, 0, 1);
            this.tableLayoutPanel_Message.Controls.Add(this.pictureBox, 0, 0);
            this.tableLayoutPanel_Message.Controls.Add(this.messageLabel, 1, 0);
            this.tableLayoutPanel_Message.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel_Message.Location = new System.Drawing.Point(0, 0);
            this.tableLayoutPanel_Message.Margin = new System.Windows.Forms.Padding(0);
            this.tableLayoutPanel_Message.Name = "tableLayoutPanel_Message";
            this.tableLayoutPanel_Message.RowCount = 2;
            this.tableLayoutPanel_Message.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel_Message.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel_Message.Size = new System.Drawing.Size(354, 194);
            this.tableLayoutPanel_Message.TabIndex = 0;
            // 
            // tableLayoutPanel_Buttons
            // 
            this.tableLayoutPanel_Buttons.AutoSize = true;
            this.tableLayoutPanel_Buttons.BackColor = System.Drawing.SystemColors.Control;
            this.tableLayoutPanel_Buttons.ColumnCount = 3;
            this.tableLayoutPanel_Message.SetColumnSpan(this.tableLayoutPanel_Buttons, 2);
            this.tableLayoutPanel_Buttons.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel_Buttons.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanel_Buttons.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanel_Buttons.Controls.Add(this.button1, 0, 0);
            this.tableLayoutPanel_Buttons.Controls.Add(this.button2, 1, 0);
            this.tableLayoutPanel_Buttons.Controls.Add(this.button3, 2, 0);
            this.tableLayoutPanel_Buttons.Controls.Add(this.CheckOption3, 0, 3);
            this.tableLayoutPanel_Buttons.Controls.Add(this.CheckOption2, 0, 2);
            this.tableLayoutPanel_Buttons.Controls.Add(this.CheckOption1, 0, 1);
            this.tableLayoutPanel_Buttons.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel_Buttons.Location = new System.Drawing.Point(0, 82);
            this.tableLayoutPanel_Buttons.Margin = new System.Windows.Forms.Padding(0);
            this.tableLayoutPanel_Buttons.Name = "tableLayoutPanel_Buttons";
            this.tableLayoutPanel_Buttons.RowCount = 4;
            this.tableLayoutPanel_Buttons.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel_Buttons.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel_Buttons.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel_Buttons.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel_Buttons.Size = new System.Drawing.Size(354, 112);
            this.tableLayoutPanel_Buttons.TabIndex = 1;
            // 
            // button1
            // 
            this.button1.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.button1.AutoSize = true;
            this.button1.Location = new System.Drawing.Point(75, 12);
            this.button1.Margin = new System.Windows.Forms.Padding(9, 12, 3, 12);
            this.button1.Name = "button1";
            this.button1.Size = new System.Drawing.Size(86, 28);
            this.button1.TabIndex = 0;
            this.button1.UseVisualStyleBackColor = true;
            // 
            // button2
            // 
            this.button2.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.button2.AutoSize = true;
            this.button2.Location = new System.Drawing.Point(167, 12);
            this.button2.Margin = new System.Windows.Forms.Padding(3, 12, 3, 12);
            this.button2.Name = "button2";
            this.button2.Size = new System.Drawing.Size(86, 28);
            this.button2.TabIndex = 1;
            this.button2.UseVisualStyleBackColor = true;
            // 
            // button3
            // 
            this.button3.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.button3.AutoSize = true;
            this.button3.Location = new System.Drawing.Point(259, 12);
            this.button3.Margin = new System.Windows.Forms.Padding(3, 12, 9, 12);
            this.button3.Name = "button3";
            this.button3.Size = new System.Drawing.Size(86, 28);
            this.button3.TabIndex = 2;
            this.button3.UseVisualStyleBackColor = true;
            // 
            // CheckOption3
            // 
            this.CheckOption3.AutoSize = true;
            this.tableLayoutPanel_Buttons.SetColumnSpan(this.CheckOption3, 3);
            this.CheckOption3.Location = new System.Drawing.Point(9, 95);
            this.CheckOption3.Margin = new System.Windows.Forms.Padding(9, 3, 3, 3);
            this.CheckOption3.Name = "CheckOption3";
            this.CheckOption3.Size = new System.Drawing.Size(15, 14);
            this.CheckOption3.TabIndex = 5;
            this.CheckOption3.UseVisualStyleBackColor = true;
            this.CheckOption3.Visible = false;
            // 
            // CheckOption2
            // 
            this.CheckOption2.AutoSize = true;
            this.tableLayoutPanel_Buttons.SetColumnSpan(this.CheckOption2, 3);
            this.CheckOption2.Location = new System.Drawing.Point(9, 75);
            this.CheckOption2.Margin = new System.Windows.Forms.Padding(9, 3, 3, 3);
            this.CheckOption2.Name = "CheckOption2";
            this.CheckOption2.Size = new System.Drawing.Size(15, 14);
            this.CheckOption2.TabIndex = 4;
            this.CheckOption2.UseVisualStyleBackColor = true;
            this.CheckOption2.Visible = false;
            // 
            // CheckOption1
            // 
            this.CheckOption1.AutoSize = true;
            this.tableLayoutPanel_Buttons.SetColumnSpan(this.CheckOption1, 3);
            this.CheckOption1.Location = new System.Drawing.Point(9, 55);
            this.CheckOption1.Margin = new System.Windows.Forms.Padding(9, 3, 3, 3);
            this.CheckOption1.Name = "CheckOption1";
            this.CheckOption1.Size = new System.Drawing.Size(15, 14);
            this.CheckOption1.TabIndex = 3;
            this.CheckOption1.UseVisualStyleBackColor = true;
            this.CheckOption1.Visible = false;
            // 
            // pictureBox
            // 
            this.pictureBox.ErrorImage = null;
            this.pictureBox.InitialImage = null;
            this.pictureBox.Location = new System.Drawing.Point(20, 20);
            this.pictureBox.Margin = new System.Windows.Forms.Padding(20, 20, 3, 3);
            this.pictureBox.Name = "pictureBox";
            this.pictureBox.Size = new System.Drawing.Size(32, 32);
            this.pictureBox.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pictureBox.TabIndex = 4;
            this.pictureBox.TabStop = false;
            // 
            // messageLabel
            // 
            this.messageLabel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.messageLabel.Location = new System.Drawing.Point(61, 20);
            this.messageLabel.Margin = new System.Windows.Forms.Padding(6, 20, 12, 12);
            this.messageLabel.Name = "messageLabel";
            this.messageLabel.Size = new System.Drawing.Size(281, 50);
            this.messageLabel.TabIndex = 0;
            // 
            // MessageBoxEx
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoSize = true;
            this.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.BackColor = System.Drawing.SystemColors.Window;
            this.ClientSize = new System.Drawing.Size(354, 194);
            this.ControlBox = false;
            this.Controls.Add(this.tableLayoutPanel_Message);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "MessageBoxEx";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.tableLayoutPanel_Message.ResumeLayout(false);
            this.tableLayoutPanel_Message.PerformLayout();
            this.tableLayoutPanel_Buttons.ResumeLayout(false);
            this.tableLayoutPanel_Buttons.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

	    #endregion

        #region Private Methods

        /// <summary>
        /// Supplies the caption for the one-argument constructor. It returns the first non-empty
        /// AssemblyTitleAttribute of the executing assembly, otherwise the executable's file name
        /// without extension; for example, a path ending in App.exe gives App.
        /// </summary>
        private string AssemblyTitle
        {
            get
            {
                // Get all Title attributes on this assembly.
                object[] attributes = System.Reflection.Assembly.GetExecutingAssembly().GetCustomAttributes(typeof(System.Reflection.AssemblyTitleAttribute), false);
                
                // If there is at least one Title attribute.
                if (attributes.Length > 0)
                {
                    // Select the first one.
                    System.Reflection.AssemblyTitleAttribute titleAttribute = (System.Reflection.AssemblyTitleAttribute)attributes[0];

                    // If it is not an empty string, return it.
                    if (titleAttribute != null && !String.IsNullOrEmpty(titleAttribute.Title))
                    {
                        return titleAttribute.Title;
                    }
                }
                
                // If there was no Title attribute, or if the Title attribute was the empty string, return the .exe name.
                return System.IO.Path.GetFileNameWithoutExtension(Application.ExecutablePath);
            }
        }

        /// <summary>
        /// Called only from ShowDialog. It makes the label as wide as its longest line needs,
        /// within a limit that depends on the screen's working area. It then makes the label as
        /// tall as the wrapped text plus a gap, and the auto-sized form follows.
        /// </summary>
        private void InitializeDialogSize()
        {
            // Limit the width of the label to a fraction of the screen width, depending on
            // the resolution. The label will size vertically.
            
            int workingAreaWidth = Screen.GetWorkingArea(this).Width;

            // The limit uses integer arithmetic. For example, a working-area width of 1280 gives
            // 1280*7/16 = 560, 1100 gives 550, 800 gives 500, and 640 gives 480.
            int messageLabelMaximumWidth;
            
            if (workingAreaWidth >= 1200)
            {
                messageLabelMaximumWidth = workingAreaWidth * 7 / 16;    
            }
            else if (workingAreaWidth >= 1024)
            {
                messageLabelMaximumWidth = workingAreaWidth / 2;    
            }
            else if (workingAreaWidth >= 768)
            {
                messageLabelMaximumWidth = workingAreaWidth * 5 / 8;    
            }
            else
            {
                messageLabelMaximumWidth = workingAreaWidth * 3 / 4;
            }

            //  Measure the widest line of the message. If it fits within the maximum, that width
            // (but no less than the label's current width) is used instead.

            Graphics g = this.CreateGraphics();

            int maxWidth = 0;
            // On Windows Environment.NewLine is CR LF. Splitting on each character leaves empty
            // pieces between them, which the IsNullOrEmpty test skips.
            char[] arrToBreak = Environment.NewLine.ToCharArray();
            foreach (string s in messageLabel.Text.Split(arrToBreak))
            {
                if (!String.IsNullOrEmpty(s))
                {
                    SizeF sz = g.MeasureString(s, messageLabel.Font);
                    // Rounded up so the widest line is never cut off by truncating a fractional
                    // width.
                    int w = (int)Math.Ceiling(sz.Width);
                    if (w > maxWidth)
                    {
                        maxWidth = w;
                    }
                }
            }

            // A short message narrows the limit to its widest line, but never below the label's
            // current width. For example, a widest line of 200 against a limit of 560 and a
            // current width of 281 gives 281. A line at or beyond the limit keeps the limit, and
            // the text wraps.
            if (maxWidth < messageLabelMaximumWidth)
            {
                messageLabelMaximumWidth = Math.Max(maxWidth, messageLabel.Size.Width);
            }

            // We're done with the width and we can now shrink the label vertically to
            // its minimum required height.

            messageLabel.Size = new Size(messageLabelMaximumWidth, messageLabel.Size.Height);

            // The infinite height lets MeasureString wrap at the label width and report the full
            // height the wrapped text needs.
            SizeF areaSize = new SizeF((float)messageLabel.Size.Width, float.PositiveInfinity);
            // A copy of the typographic format, which measures without the default format's extra
            // padding. It is disposed together with the Graphics at the end.
            StringFormat format = new StringFormat(StringFormat.GenericTypographic);
            SizeF textSize = g.MeasureString(messageLabel.Text, messageLabel.Font, areaSize, format);

            int textHeight = (int)Math.Ceiling(textSize.Height);

            //  Add a height buffer so there's space between the text and the buttons. We can base this buffer
            // on the line height, which is a multiple of the font height, by measuring a space character.

            SizeF sz2 = g.MeasureString(" ", messageLabel.Font);
            // SizeF.ToSize truncates before the factor is applied. For example, a space 15.4 high
            // gives 15, then 15 * 1.5 = 22.5, which rounds up to 23.
            int textHeightBuffer = (int)Math.Ceiling(sz2.ToSize().Height * 1.5);

            messageLabel.Size = new Size(messageLabel.Size.Width, (textHeight + textHeightBuffer));

            // Dispose the graphics object.

            g.Dispose();
            format.Dispose();
        }

        /// <summary>
        /// Reads the seven default captions from the system directory's user32.dll instead of using
        /// hard-coded text. One 255-character buffer is reused: each LoadString overwrites it from
        /// the start, and ToString copies the result into a managed string before the next call.
        /// </summary>
        private void LoadSystemText()
        {
            StringBuilder sb = new StringBuilder(255);
            IntPtr hUser32 = LoadLibrary(Environment.SystemDirectory + "\\user32.dll");

            LoadString(hUser32, OK_CAPTION, sb, sb.Capacity);
            _systemText_OK = sb.ToString();

            LoadString(hUser32, CANCEL_CAPTION, sb, sb.Capacity);
            _systemText_Cancel = sb.ToString();

            LoadString(hUser32, ABORT_CAPTION, sb, sb.Capacity);
            _systemText_Abort = sb.ToString();

            LoadString(hUser32, RETRY_CAPTION, sb, sb.Capacity);
            _systemText_Retry = sb.ToString();

            LoadString(hUser32, IGNORE_CAPTION, sb, sb.Capacity);
            _systemText_Ignore = sb.ToString();

            LoadString(hUser32, YES_CAPTION, sb, sb.Capacity);
            _systemText_Yes = sb.ToString();

            LoadString(hUser32, NO_CAPTION, sb, sb.Capacity);
            _systemText_No = sb.ToString();

            // Released only after all seven strings have been copied out of the buffer.
            FreeLibrary(hUser32);
        }

        /// <summary>
        /// Maps the icon to a system bitmap. Warning draws SystemIcons.Exclamation. The enum's
        /// aliases Hand, Stop, Exclamation and Asterisk share values with these cases, so they land
        /// here too. For None the picture box is hidden.
        /// </summary>
        private void SetIcon()
        {
            switch (_icon)
            {
                case MessageBoxIcon.Error:
                    {
                        pictureBox.Image = SystemIcons.Error.ToBitmap();
                    } break;
                case MessageBoxIcon.Warning:
                    {
                        pictureBox.Image = SystemIcons.Exclamation.ToBitmap();
                    } break;
                case MessageBoxIcon.Information:
                    {
                        pictureBox.Image = SystemIcons.Information.ToBitmap();
                    } break;
                case MessageBoxIcon.None:
                    {
                        pictureBox.Image = null;
                        pictureBox.Visible = false;
                    } break;
                case MessageBoxIcon.Question:
                    {
                        pictureBox.Image = SystemIcons.Question.ToBitmap();
                    } break;
            }
        }

        /// <summary>
        /// Fills the buttons from the right. The last button of every set lands on button3,
        /// two-button sets use button2 and button3, and button1 appears only in three-button sets.
        /// Each DialogResult is what ShowDialog returns when that button is clicked. Text comes
        /// from the properties, so at construction it is the system caption.
        /// </summary>
        private void SetButtonTextAndVisibility()
        {
            switch (_buttons)
            {
                case MessageBoxButtons.AbortRetryIgnore:
                    {
                        button1.Visible = true;
                        button1.Text = this.Abort;
                        button1.DialogResult = DialogResult.Abort;

                        button2.Visible = true;
                        button2.Text = this.Retry;
                        button2.DialogResult = DialogResult.Retry;

                        button3.Visible = true;
                        button3.Text = this.Ignore;
                        button3.DialogResult = DialogResult.Ignore;
                    } break;
                case MessageBoxButtons.OK:
                    {
                        button1.Visible = false;
                        button2.Visible = false;

                        button3.Visible = true;
                        button3.Text = this.OK;
                        button3.DialogResult = DialogResult.OK;
                    } break;
                case MessageBoxButtons.OKCancel:
                    {
                        button1.Visible = false;

                        button2.Visible = true;
                        button2.Text = this.OK;
                        button2.DialogResult = DialogResult.OK;

                        button3.Visible = true;
                        button3.Text = this.Cancel;
                        button3.DialogResult = DialogResult.Cancel;
                    } break;
                case MessageBoxButtons.RetryCancel:
                    {
                        button1.Visible = false;

                        button2.Visible = true;
                        button2.Text = this.Retry;
                        button2.DialogResult = DialogResult.Retry;

                        button3.Visible = true;
                        button3.Text = this.Cancel;
                        button3.DialogResult = DialogResult.Cancel;
                    } break;
                case MessageBoxButtons.YesNo:
                    {
                        button1.Visible = false;

                        button2.Visible = true;
                        button2.Text = this.Yes;
                        button2.DialogResult = DialogResult.Yes;

                        button3.Visible = true;
                        button3.Text = this.No;
                        button3.DialogResult = DialogResult.No;
                    } break;
                case MessageBoxButtons.YesNoCancel:
                    {
                        button1.Visible = true;
                        button1.Text = this.Yes;
                        button1.DialogResult = DialogResult.Yes;

                        button2.Visible = true;
                        button2.Text = this.No;
                        button2.DialogResult = DialogResult.No;

                        button3.Visible = true;
                        button3.Text = this.Cancel;
                        button3.DialogResult = DialogResult.Cancel;
                    } break;
            }
        }

        /// <summary>
        /// AcceptButton answers Enter, and CancelButton answers Esc. The default button gets
        /// TabIndex 0 so it takes focus first. The other buttons follow left to right, wrapping
        /// around; for example, a default of button2 gives the order 2, 3, 1.
        /// </summary>
        private void SetDefaultButton()
        {
            switch (_buttons)
            {
                // The single OK button answers both Enter and Esc. The hidden buttons still get
                // tab indices, but they cannot take focus.
                case MessageBoxButtons.OK:
                    {
                        AcceptButton = button3;
                        CancelButton = button3;

                        button3.TabIndex = 0;
                        button1.TabIndex = 1;
                        button2.TabIndex = 2;
                    } break;
                case MessageBoxButtons.OKCancel:
                case MessageBoxButtons.YesNo:
                case MessageBoxButtons.RetryCancel:
                    {
                        // YesNo gets no Esc button, so Esc does not close it. OKCancel and
                        // RetryCancel map Esc to Cancel on button3.
                        CancelButton = (_buttons == MessageBoxButtons.YesNo ? null : button3);

                        // Positions count the visible buttons. Button2 means the second of the
                        // pair, button3, while Button1 and Button3 both select button2.
                        if (_defaultButton == MessageBoxDefaultButton.Button2)
                        {
                            AcceptButton = button3;
                            button3.TabIndex = 0;
                            button1.TabIndex = 1;
                            button2.TabIndex = 2;
                        }
                        else
                        {
                            AcceptButton = button2;
                            button2.TabIndex = 0;
                            button3.TabIndex = 1;
                            button1.TabIndex = 2;
                        }
                    } break;
                case MessageBoxButtons.AbortRetryIgnore:
                case MessageBoxButtons.YesNoCancel:
                    {
                        // Esc triggers button3, which is Cancel in YesNoCancel and Ignore in
                        // AbortRetryIgnore.
                        CancelButton = button3;

                        switch (_defaultButton)
                        {
                            case MessageBoxDefaultButton.Button1:
                                {
                                    AcceptButton = button1;
                                    button1.TabIndex = 0;
                                    button2.TabIndex = 1;
                                    button3.TabIndex = 2;
                                } break;
                            case MessageBoxDefaultButton.Button2:
                                {
                                    AcceptButton = button2;
                                    button2.TabIndex = 0;
                                    button3.TabIndex = 1;
                                    button1.TabIndex = 2;
                                } break;
                            case MessageBoxDefaultButton.Button3:
                                {
                                    AcceptButton = button3;
                                    button3.TabIndex = 0;
                                    button1.TabIndex = 1;
                                    button2.TabIndex = 2;
                                } break;
                        }
                    } break;
            }
        }

        #endregion

        #region ShowDialog()

        /// <summary>
        /// These methods hide Form.ShowDialog rather than override it. The preparation below runs
        /// only when the call goes through a MessageBoxEx reference; a call through a Form
        /// reference goes straight to the plain dialog.
        /// </summary>
        new public DialogResult ShowDialog()
        {
            return ShowDialog(null);
        }

        /// <summary>
        /// Check boxes and margins are set here, not in the constructor, so that Text the caller
        /// assigned after construction is taken into account.
        /// </summary>
        new public DialogResult ShowDialog(IWin32Window owner)
        {
            CheckOption1.Visible = !String.IsNullOrEmpty(CheckOption1.Text);
            CheckOption2.Visible = !String.IsNullOrEmpty(CheckOption2.Text);
            CheckOption3.Visible = !String.IsNullOrEmpty(CheckOption3.Text);

            // When any check box has text, the buttons' bottom margin shrinks from 12 to 3 so the
            // check box rows sit close under the buttons. With no check boxes the designer's 12 is
            // kept.
            int height = (!String.IsNullOrEmpty(CheckOption1.Text) || !String.IsNullOrEmpty(CheckOption2.Text) || !String.IsNullOrEmpty(CheckOption3.Text) ? 3 : 12);

            button1.Margin = new Padding(9, 12, 3, height);
            button2.Margin = new Padding(3, 12, 3, height);
            button3.Margin = new Padding(3, 12, 9, height);

            // Runs after the caller's last changes to the message and before the form is shown, so
            // the measured size matches the final text.
            InitializeDialogSize();

            // No sound for None, matching the hidden icon.
            if (_icon != MessageBoxIcon.None)
            {
                MessageBeep(_icon);
            }

            // With no owner there is no parent to center on, so the dialog centers on the screen
            // instead.
            if (owner == null)
            {
                this.StartPosition = FormStartPosition.CenterScreen;
            }
            else
            {
                this.StartPosition = FormStartPosition.CenterParent;
            }
            
            // _thisForm is typed Form, so this call binds to Form.ShowDialog. Calling the hiding
            // method on this would re-enter this method without end.
            return _thisForm.ShowDialog(owner);
        }

        #endregion 
    }
}
