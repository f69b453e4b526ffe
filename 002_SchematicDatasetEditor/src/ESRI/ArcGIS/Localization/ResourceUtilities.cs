using System;
using System.Collections.Generic;
using System.Data;
using System.Reflection;
using System.Text;
using System.Windows.Forms;
using System.Resources;
using System.Globalization;
using System.Threading;
using System.Runtime.InteropServices;
using ESRI.ArcGIS.esriSystem;

namespace ESRI.ArcGIS.Localization
{
    /// <summary>
    /// This is a utility class the developers can use to automatically localize their 
    /// forms and controls for different languages.
    /// </summary>
    public class ResourceUtilities
    {
        #region Class Data Members

        // Backing data member for the ResourceUtilities
        private ResourceManager _resourceManager;
        private bool _ignoreCase = true;
        
        // Constant values defined to expand macros to the appropriate characters.
        private const string cst_MacroNewLine1 = @"\n";
        private const string cst_MacroNewLine2 = @"|";
        private const string cst_Macro0 = "$(0)";
        private const string cst_Macro1 = "$(1)";
        private const string cst_Macro2 = "$(2)";
        private const string cst_Macro3 = "$(3)";
        private const string cst_Macro4 = "$(4)";
        private const string cst_Macro5 = "$(5)";
        private const string cst_Macro6 = "$(6)";
        private const string cst_Macro7 = "$(7)";
        private const string cst_Macro8 = "$(8)";
        private const string cst_Macro9 = "$(9)";
        private const string cst_macroStartsWith = "$(";
        private const string cst_macroEndsWith = ")";

        // These are tooltips used on the underlying form.  This is required so that the tool
        // tips can be localized.  Anything more than two tool tips should not be used.
        private ToolTip _toolTip1;
        private ToolTip _toolTip2;

        // This is a list of loaded ContextMenuStrip names that have been localized, to ensure
        // that they are not localized more than once.
        private IList<string> _loadedContextMenuStripNames;

        // This is a list of loaded ContextMenu names that have been localized, to ensure
        // that they are not localized more than once.
        private IList<string> _loadedContextMenuNames;

        // This is a static flag that indicates if the ArcGIS cultures have been set.  This way 
        // the synchronize method will not need to be called more than once.
        private static bool _culturesHaveBeenSet = false;

        // This is a flag used to indicate whether the right to left properties of all controls 
        // should be initialized when ever LoadResourceStrings(...) is called.  Right to left
        // languages, such as Arabic and Hebrew, require that forms and all controls have 
        // their RightToLeft property set to Yes.  This is set to true by default since that 
        // is the most common usage.  However, this can be set to false so that the
        // SetRightToLeftProperties(...) can be manually called by the developer.
        private bool _initializeRightToLeftProperties;

        #endregion

        #region Constructors/Destructors

        /// <summary>
        /// Initializes a new instance of the ResourceUtilities class.
        /// </summary>
        /// <param name="resourceManager"></param>
        /// <exception cref="ArgumentNullException">resourceManager parameter cannot be NULL.</exception>
        public ResourceUtilities(ResourceManager resourceManager)
        {
            // This utility class needs the ResourceManager so that it can obtain the 
            // resources to localize the form and controls.
            if (resourceManager == null)
            {
                throw new ArgumentNullException("resourceManager",
                    "The ResourceUtilities class must be instantiated with the ResourceManager of the resources it is to be used with.");
            }

            _resourceManager = resourceManager;
            _resourceManager.IgnoreCase = _ignoreCase;
            _initializeRightToLeftProperties = true;
        }

        /// <summary>
        /// Finalizes an instance of the ResourceUtilities class.
        /// </summary>
        ~ResourceUtilities()
        {
            _resourceManager = null;
            _toolTip1 = null;
            _toolTip2 = null;
            _loadedContextMenuStripNames = null;
            _loadedContextMenuNames = null;
        }

        #endregion

        #region Class Functions

        /// <summary>
        /// Provide the macro string equal to the number provided.
        /// </summary>
        /// <param name="number">Appropriate macro corresponding to the number provided.</param>
        /// <returns>Macro as a string value.</returns>
        /// <remarks>
        /// Macros are used to auto insert replaceable strings in the templated resources.
        /// The following macros have been reserved for this purpose: "$(0)" through "$(9)".</remarks>
        /// <Example>
        /// An example this used could be:
        /// "The quick brown $(0) jumps over the lazy $(1)."
        /// Where macro $(0) would be substituted with the replacement value in the 0th slot  of 
        /// the strings array argument during ReplaceMacros(), $(1), substituted with the 1st slot, 
        /// and so forth.  At this time only the values in the 0-9 slots are supported by the 
        /// ReplaceMacros(...) function.  This function gives the developer the name of the macro
        /// at a given number for the use of the ReplaceMacros(...) function.
        /// </Example>
        public string ReservedMacro(int number)
        {
            switch (number)
            {
                case 0:
                    return cst_Macro0;

                case 1:
                    return cst_Macro1;

                case 2:
                    return cst_Macro2;

                case 3:
                    return cst_Macro3;

                case 4:
                    return cst_Macro4;

                case 5:
                    return cst_Macro5;

                case 6:
                    return cst_Macro6;

                case 7:
                    return cst_Macro7;

                case 8:
                    return cst_Macro8;

                case 9:
                    return cst_Macro9;

                default:
                    return string.Empty;
            }
        }

        /// <summary>
        /// Gets or sets the IgnoreCase property of the ResourceManager.
        /// </summary>
        public bool IgnoreCase
        {
            get
            {
                return _ignoreCase;
            }
            set
            {
                _ignoreCase = value;
                if (_resourceManager != null) _resourceManager.IgnoreCase = _ignoreCase;
            }
        }

        /// <summary>
        /// Gets or sets a flag to initialize the right to left properties of all controls on 
        /// a form or user control.  By default this property is true, but should be set to
        /// false before LoadResourceStrings(...) if the developer would rather manually
        /// call SetRightToLeftProperties(...).
        /// </summary>
        public bool InitializeRightToLeftProperties
        {
            get
            {
                return _initializeRightToLeftProperties;
            }
            set
            {
                _initializeRightToLeftProperties = value;
            }
        }

        /// <summary>
        /// Keeps ArcGIS in sync with the current culture the language resource assembly is
        /// using.  Synchronizes the .NET culture settings with the Arc resource manager 
        /// culture settings.  This function should be called before the LoadResourceStrings
        /// method is used.
        /// </summary>
        /// <remarks>
        /// NOTE: This similar function is found in all of the languages as an example of
        /// what needs to be done to make sure they stay in sync if the thread changes
        /// the cultures for any reason.  If this is not done the forms will not be 
        /// progammatically localized correctly!
        /// </remarks>
        public void SynchronizeArcGISCultures()
        {
            SynchronizeArcGISCultures(false);
        }

        /// <summary>
        /// Keeps ArcGIS in sync with the current culture the language resource assembly is
        /// using.  Synchronizes the .NET culture settings with the Arc resource manager 
        /// culture settings.  This function should be called before the LoadResourceStrings
        /// method is used.
        /// </summary>
        /// <param name="forceReset">Forces the cultures to be reset on subsequent calls.</param>
        /// <remarks>
        /// NOTE: This similar function is found in all of the languages as an example of
        /// what needs to be done to make sure they stay in sync if the thread changes
        /// the cultures for any reason.  If this is not done the forms will not be 
        /// progammatically localized correctly!
        /// </remarks>
        public void SynchronizeArcGISCultures(bool forceReset)
        {
            if (!forceReset && _culturesHaveBeenSet)
                return;

            try
            {
                IArcGISLocale arcLocale = new ArcGISLocaleClass();
                arcLocale.SetThreadLocale();
                arcLocale.SetLocale();

                if (Thread.CurrentThread.CurrentCulture.LCID != arcLocale.Locale)
                {
                    Thread.CurrentThread.CurrentCulture = new CultureInfo(arcLocale.Locale);
                }

                if (Thread.CurrentThread.CurrentUICulture.LCID != arcLocale.UILocale)
                {
                    Thread.CurrentThread.CurrentUICulture = new CultureInfo(arcLocale.UILocale);
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, ex.Source, MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }

            _culturesHaveBeenSet = true;
        }

        /// <summary>
        /// Replaces macros with the parameters supplied in the replacements array.
        /// </summary>
        /// <param name="resourceName">Name of the resource that will have the substitutions applied to.</param>
        /// <param name="replacements">An array of strings that will be applied to the resource specified.</param>
        /// <returns>A localized string with the string array values substituted in the resources macro location.</returns>
        /// <remarks>
        /// Replaces the macros that developers have put in and determines what should be displayed based on the
        /// localized strings in their language resource library.  First call the LoadResourceStrings on a form which
        /// will localize all of the control text properties.  Developers need to manually localize other strings
        /// in the form that do not have a property mechnanism localize through the LoadResourceStrings call.
        /// This call will expand macros.  There are reserved macros that will allow for user definable replacements
        /// as described below.  The developer can also create macros within their string resource library that allow
        /// for substitution within their templated text.  For example:
        /// "Example: $(ThisIsTheIntroduction).  $(ThisIsTheBody)." - Would give the developer both introductory and
        /// body text based on the culture that was loaded.  (Note: all spaces outside of the macros are left intact.)
        /// The user can also create a macro string in the string table consisting of one or more macros which would be
        /// expanded with the contents they refer to.  For example:
        /// "Example: $(ThisIsTheIntroduction).  $(ThisIsTheBody).  And $(ThisIsTheConclusion)$(1)"
        /// In this example three predefined macros were defined by the developer as resource strings:
        /// IntroductionTemplate = "Introduction: $(ThisIsTheIntroduction)"
        /// BodyTemplate = "Body: $(ThisIsTheBody)"
        /// ConclusionTemplate = "Conclusion: $(ThisIsTheConclusion)$(1)"
        /// These strings would then in turn map to three additional strings, ThisIsTheIntroduction, ThisIsTheBody,
        /// and ThisIsTheConclusion, which are temlated in the same language specific file.  When they were expanded
        /// the templates would be filled with the contents of the resource string.  The $(1) would be replaced 
        /// with the string in the replacements[1] array slot.  There is no limit to nesting like this within the
        /// string resource library.  These are only evaluated at runtime when the macros are actually replaced.  This
        /// allows the developers to control in code which resources would be sub-strings within their library.
        /// </remarks>
        public string ReplaceMacros(string resourceName, params string[] replacements)
        {
            string templateText = (_resourceManager == null || resourceName == null) ? resourceName : (_resourceManager.GetString(resourceName) ?? resourceName);
            if (string.IsNullOrEmpty(templateText)) { return string.Empty; }

            // First recursively expand inline macros.
            templateText = ExpandInLineMacros(templateText);
            templateText = templateText.Replace(@"\$(", @"\0");
            templateText = templateText.Replace(@"\|", @"\1");

            // Expand reserved macros
            for (int i = 0; i <= replacements.GetUpperBound(0); i++)
            {
                if (i < 10) //Reserved Macros
                    templateText = templateText.Replace(ReservedMacro(i), replacements[i]);
            }

            templateText = templateText.Replace(cst_MacroNewLine1, Environment.NewLine);
            templateText = templateText.Replace(cst_MacroNewLine2, Environment.NewLine);

            templateText = templateText.Replace(@"\0", cst_macroStartsWith);
            templateText = templateText.Replace(@"\1", @"|");

            return templateText;
        }

        /// <summary>
        /// Expands the in line macros recurssively.
        /// </summary>
        /// <param name="templateText"></param>
        /// <returns></returns>
        public string ExpandInLineMacros(string templateText)
        {
            return ExpandInLineMacros(templateText, false);
        }

        /// <summary>
        /// Expands the in line macros recurssively.
        /// </summary>
        /// <param name="templateText"></param>
        /// <param name="dontStripAmpersands">When set to true the ampersands within the inline macros will be left in tact.</param>
        /// <returns></returns>
        public string ExpandInLineMacros(string templateText, bool dontStripAmpersands)
        {
            if (_resourceManager == null || templateText == null)
                return templateText;

            if (!ContainsInLineMacro(templateText))
                return templateText;
            
            templateText = templateText.Replace(@"\$(", @"\0");
            int startPosition = 0; // Index to the position we want to start searching for "$("
            while (startPosition < templateText.Length)
            {
                int moveCount = 1; // Essentially the minimum move count within the loop to increment to iterate to the next character
                int startIndex = templateText.IndexOf(cst_macroStartsWith, startPosition); // Beginning of the macro
                if (startIndex < 0)
                    break;

                int endIndex = templateText.IndexOf(cst_macroEndsWith, startIndex); // End of the macro
                if (endIndex < 0)
                    break;

                string contentMacro = null;
                string macro = templateText.Substring(startIndex, (endIndex + cst_macroEndsWith.Length) - startIndex);
                if (!this.IsReservedMacro(macro))
                {
                    string macroContents = templateText.Substring((startIndex + cst_macroStartsWith.Length), endIndex - (startIndex + cst_macroStartsWith.Length));
                    macroContents = macroContents.Trim();
                    contentMacro = _resourceManager.GetString(macroContents);

                    if (contentMacro != null)
                    {
                        // Expand inline macros within the content macro
                        contentMacro = ExpandInLineMacros(contentMacro, dontStripAmpersands);
                        if (!dontStripAmpersands)
                            contentMacro = RemoveSpecialCharacters(contentMacro, true);

                        // Verify and perform the function if it exists
                        string theFunction = string.Empty;
                        int functionIndex = endIndex + cst_macroEndsWith.Length;
                        int endFunctionIndex = -1;
                        if (templateText.Length <= functionIndex || templateText.Substring(functionIndex, 1) != ".") // must start with a "."
                            functionIndex = -1;
                        if (functionIndex != -1)
                            endFunctionIndex = templateText.IndexOf("()", functionIndex);
                        if (functionIndex != -1 && endFunctionIndex != -1)
                        {
                            theFunction = templateText.Substring(functionIndex, (endFunctionIndex + "()".Length) - functionIndex);
                            if (!IsValidFunction(theFunction)) theFunction = string.Empty;
                        }

                        if (!string.IsNullOrEmpty(theFunction))
                            contentMacro = PerformFunction(contentMacro, theFunction);

                        string macroNFunction = templateText.Substring(startIndex, (macro.Length + theFunction.Length));
                        templateText = templateText.Replace(macroNFunction, contentMacro);
                        moveCount = contentMacro.Length;
                    }
                }

                if (contentMacro == null)
                    moveCount = macro.Length;

                startPosition = startIndex + moveCount;
            }

            templateText = templateText.Replace(@"\0", cst_macroStartsWith);

            return templateText;
        }

        /// <summary>
        /// Determines if the template text contains an inline macro.
        /// Inline macros are defined as $(Macro), or \$(Macro) can be used to escape the $.
        /// </summary>
        /// <param name="templateText"></param>
        /// <returns></returns>
        private bool ContainsInLineMacro(string templateText)
        {
            if (string.IsNullOrEmpty(templateText))
                return false;

            templateText = templateText.Replace(@"\$(", @"\0");
            int startPosition = 0; // Index to the position we want to start searching for "$("
            while (startPosition < templateText.Length)
            {
                int startIndex = templateText.IndexOf(cst_macroStartsWith, startPosition); // Beginning of the macro
                if (startIndex < 0)
                    break;

                int endIndex = templateText.IndexOf(cst_macroEndsWith, startIndex); // End of the macro
                if (endIndex < 0)
                    break;

                string macro = templateText.Substring(startIndex, (endIndex + cst_macroEndsWith.Length) - startIndex);
                if (!this.IsReservedMacro(macro))
                    return true;

                startPosition = startIndex + macro.Length;
            }

            return false;
        }

        /// <summary>
        /// Determines if the specified macro is a reserved macro.
        /// </summary>
        /// <param name="macro"></param>
        /// <returns></returns>
        private bool IsReservedMacro(string macro)
        {
            switch (macro)
            {
                case cst_Macro0:
                case cst_Macro1:
                case cst_Macro2:
                case cst_Macro3:
                case cst_Macro4:
                case cst_Macro5:
                case cst_Macro6:
                case cst_Macro7:
                case cst_Macro8:
                case cst_Macro9:
                    return true;
            }

            return false;
        }

        /// <summary>
        /// Verifies that the specified function is a supported inLine macro function.
        /// </summary>
        /// <param name="function"></param>
        /// <returns></returns>
        private bool IsValidFunction(string function)
        {
            switch (function)
            {
                case ".ToLower()":
                case ".ToLowerInvariant()":
                case ".ToUpper()":
                case ".ToUpperInvariant()":
                case ".Trim()":
                case ".TrimEnd()":
                case ".TrimStart()":
                    return true;
            }

            return false;
        }

        /// <summary>
        /// Performs the specified function.
        /// </summary>
        /// <param name="text"></param>
        /// <param name="function"></param>
        /// <returns></returns>
        private string PerformFunction(string text, string function)
        {
            if (string.IsNullOrEmpty(text)) return text;
            switch (function)
            {
                case ".ToLower()":
                    return text.ToLower(CultureInfo.CurrentUICulture);

                case ".ToLowerInvariant()":
                    return text.ToLowerInvariant();

                case ".ToUpper()":
                    return text.ToUpper(CultureInfo.CurrentUICulture);

                case ".ToUpperInvariant()":
                    return text.ToUpperInvariant();

                case ".Trim()":
                    return text.Trim();

                case ".TrimEnd()":
                    return text.TrimEnd(); // Will remove all trailing whitespace

                case ".TrimStart()":
                    return text.TrimStart(); // Will remove all preceeding whitespace
            }

            return text;
        }
        
        /// <summary>
        /// RemoveSpecialCharacters - Removes special characters like '&' and '...' that were needed in the string resources
        /// to specify custom templated substitutions with in the resources, but are not wanted after the resources are 
        /// used by the developer in their code.  This function also unescapes '&&' to '&' which was also needed in the 
        /// language resource library to display '&' correctly in certain cases.
        /// </summary>
        /// <param name="text"></param>
        /// <returns></returns>
        public string RemoveSpecialCharacters(string text)
        {
            return RemoveSpecialCharacters(text, false, false);
        }

        /// <summary>
        /// RemoveSpecialCharacters - Removes special characters like '&' and '...' that were needed in the string resources
        /// to specify custom templated substitutions with in the resources, but are not wanted after the resources are 
        /// used by the developer in their code.  This function also unescapes '&&' to '&' which was also needed in the 
        /// language resource library to display '&' correctly in certain cases.
        /// </summary>
        /// <param name="text"></param>
        /// <param name="acceptElipsis">The developer can pass true and the trailing ellipsis will not be removed.</param>
        /// <returns></returns>
        public string RemoveSpecialCharacters(string text, bool acceptElipsis)
        {
            return RemoveSpecialCharacters(text, acceptElipsis, false);
        }

        /// <summary>
        /// RemoveSpecialCharacters - Removes special characters like '&' and '...' that were needed in the string resources
        /// to specify custom templated substitutions with in the resources, but are not wanted after the resources are 
        /// used by the developer in their code.  This function also unescapes '&&' to '&' which was also needed in the 
        /// language resource library to display '&' correctly in certain cases.
        /// </summary>
        /// <param name="text"></param>
        /// <param name="acceptElipsis">The developer can pass true and the trailing ellipsis will not be removed.</param>
        /// <param name="removeColons">The developer can pass true and any colons within the text will be removed.</param>
        /// <returns></returns>
        public string RemoveSpecialCharacters(string text, bool acceptElipsis, bool removeColons)
        {
            text = text.Trim(); // Remove white space
            text = text.Replace("&&", @"\0"); // Expand escaped ampersands to a dummy value
            text = text.Replace("&", string.Empty); // Remove access key prefixes
            text = text.Replace(@"\0", "&"); // Rebuild template ampersands

            if (!acceptElipsis && text.EndsWith("...", StringComparison.Ordinal)) // Remove ellipsis
                text = text.Substring(0, text.Length - 3);

            if (removeColons) // Remove colons
                text = text.Replace(":", string.Empty);

            return text;
        }
        
        /// <summary>
        /// Determines if the user interface is right to left.
        /// </summary>
        /// <returns>True if the interface should use right to left layout.</returns>
        public bool IsRightToLeft()
        {
            return CultureInfo.CurrentUICulture.TextInfo.IsRightToLeft;
        }

        /// <summary>
        /// Sets the right to left layout property of the specified form based on the current UI culture.
        /// </summary>
        /// <param name="form">The form to set the right to left layout value on.</param>
        public void SetRightToLeftProperties(Form form)
        {
            if (form == null)
                return;

            bool isRightToLeft = IsRightToLeft();
            form.RightToLeft = (isRightToLeft) ? RightToLeft.Yes : RightToLeft.No;
            form.RightToLeftLayout = isRightToLeft;
            SetRightToLeftLayouts(form.Controls);
        }

        /// <summary>
        /// Sets the right to left layout property of the specified user control based on the current UI culture.
        /// </summary>
        /// <param name="userControl">The user control to set the right to left layout value on.</param>
        public void SetRightToLeftProperties(UserControl userControl)
        {
            if (userControl == null)
                return;

            bool isRightToLeft = IsRightToLeft();
            userControl.RightToLeft = (isRightToLeft) ? RightToLeft.Yes : RightToLeft.No;
            SetRightToLeftLayouts(userControl.Controls);
        }

        /// <summary>
        /// Sets the right to left layout property of the specified control collection based on the current UI culture.
        /// </summary>
        /// <param name="controls">The control collection to set the right to left layout value on.</param>
        public void SetRightToLeftLayouts(Control.ControlCollection controls)
        {
            if (controls == null)
                return;

            foreach (Control control in controls)
            {
                SetRightToLeftLayout(control);

                if (control.Controls.Count > 0)
                {
                    SetRightToLeftLayouts(control.Controls);
                }
            }
        }

        /// <summary>
        /// Sets the right to left layout property of the specified control based on the current UI culture.
        /// </summary>
        /// <param name="control">The control to set the right to left layout value on.</param>
        public void SetRightToLeftLayout(Control control)
        {
            if (control == null)
                return;

            PropertyInfo propInfoRightToLeftLayout = control.GetType().GetProperty("RightToLeftLayout",
                                                                  BindingFlags.Public | BindingFlags.Instance);
            if (propInfoRightToLeftLayout == null)
                return;

            propInfoRightToLeftLayout.SetValue(control, IsRightToLeft(), null);
        }

        /// <summary>
        /// Set the Right Or Left property for the control itemss which are stuck to the right or left respecitvely.
        /// </summary>
        /// <param name="controls"></param>
        public void AnchorRightOrLeft(Control.ControlCollection controls)
        {
            if (controls == null)
                return;

            foreach (Control control in controls)
            {
                AnchorRightOrLeft(control);

                if (control.Controls.Count > 0)
                {
                    AnchorRightOrLeft(control.Controls);
                }
            }
        }

        /// <summary>
        /// Set the Anchor for right or left controls to the correct culture setting.
        /// </summary>
        /// <param name="control"></param>
        public void AnchorRightOrLeft(Control control)
        {
            if (control == null)
                return;

            if (control.Dock != DockStyle.None)
                return;

            AnchorStyles leftOrRight = (IsRightToLeft()) ? AnchorStyles.Right : AnchorStyles.Left;
            AnchorStyles rightOrLeft = (IsRightToLeft()) ? AnchorStyles.Left : AnchorStyles.Right;

            if (((control.Anchor & leftOrRight) == leftOrRight) && ((control.Anchor & rightOrLeft) == rightOrLeft))
                return;

            control.Anchor = control.Anchor & ~rightOrLeft;
            control.Anchor = control.Anchor | leftOrRight;
        }

        /// <summary>
        /// Set the dock style of the control items, if the control is glued to the left or right.
        /// If the dock style is DockStyle.Left or DockStyle.Right, then the values are mirrored
        /// if the CurrentUICulture is a right to left language.
        /// </summary>
        /// <param name="control"></param>
        public void DockRightOrLeft(Control control)
        {
            if (control == null)
                return;

            DockStyle dockStyle = control.Dock;
            if ((dockStyle == DockStyle.Top) || (dockStyle == DockStyle.Bottom) || (dockStyle == DockStyle.Fill))
                return;

            control.Dock = DockStyle.None;
            if (IsRightToLeft())
            {
                control.Dock = DockStyle.Right;
                return;
            }

            control.Dock = DockStyle.Left;
        }

        /// <summary>
        /// Localizes the text of the controls on the form including the Form text property, but
        /// no other non-control text properties on the form can be localized this way.
        /// </summary>
        /// <param name="form">An instance of the Form class on which the strings should be localized.</param>
        /// <remarks>
        /// <para>For each control on the form, the GetString method is called to retrieve
        /// and localized string for the control.Text property.  Note that empty strings are not processed.
        /// Controls that are localized by the developer instance of ResourceUtilities include the following:</para>
        /// Label, Button, RadioButton, CheckBox, TextBox, MaskedTextBox, Combobox, GroupBox, 
        /// ListView, TreeView, ContextMenu, ContextMenuStrip, and ToolStrip (which covers ToolStripButton,
        /// ToolStripSplitButton, ToolStripMenuItem, and ToolStripDropDownButton).
        /// </remarks>
        public void LoadResourceStrings(Form form)
        {
            LoadResourceStrings(form, null, null);
        }

        /// <summary>
        /// Localizes the text of the controls on the form including the Form text property, but
        /// no other non-control text properties on the form can be localized this way.
        /// </summary>
        /// <param name="form">An instance of the Form class on which the strings should be localized.</param>
        /// <param name="toolTip1">The tooltip that should be localized on the form.</param>
        /// <remarks>
        /// <para>For each control on the form, the GetString method is called to retrieve
        /// and localized string for the control.Text property.  Note that empty strings are not processed.
        /// Controls that are localized by the developer instance of ResourceUtilities include the following:</para>
        /// Label, Button, RadioButton, CheckBox, TextBox, MaskedTextBox, Combobox, GroupBox, 
        /// ListView, TreeView, ContextMenu, ContextMenuStrip, and ToolStrip (which covers ToolStripButton,
        /// ToolStripSplitButton, ToolStripMenuItem, and ToolStripDropDownButton).
        /// </remarks>
        public void LoadResourceStrings(Form form, ToolTip toolTip1)
        {
            LoadResourceStrings(form, toolTip1, null);
        }

        /// <summary>
        /// Localizes the text of the controls on the form including the Form text property, but
        /// no other non-control text properties on the form can be localized this way.
        /// </summary>
        /// <param name="form">An instance of the Form class on which the strings should be localized.</param>
        /// <param name="toolTip1">The first tooltip that should be localized on the form.</param>
        /// <param name="toolTip2">The second tooltip that should be localized on the form.</param>
        /// <remarks>
        /// <para>For each control on the form, the GetString method is called to retrieve
        /// and localized string for the control.Text property.  Note that empty strings are not processed.
        /// Controls that are localized by the developer instance of ResourceUtilities include the following:</para>
        /// Label, Button, RadioButton, CheckBox, TextBox, MaskedTextBox, Combobox, GroupBox, 
        /// ListView, TreeView, ContextMenu, ContextMenuStrip, and ToolStrip (which covers ToolStripButton,
        /// ToolStripSplitButton, ToolStripMenuItem, and ToolStripDropDownButton).
        /// </remarks>
        public void LoadResourceStrings(Form form, ToolTip toolTip1, ToolTip toolTip2)
        {
            if (form == null)
                return;

            if (_initializeRightToLeftProperties)
                SetRightToLeftProperties(form);

            if (form.Text.Length > 0)
            {
                form.Text = GetString(form.Text, true); // Notice strip all "..." characters
            }

            this._toolTip1 = toolTip1;
            this._toolTip2 = toolTip2;
            this.LoadResourceStrings(form.Controls);
        }

        /// <summary>
        /// Localizes the text of the controls on the user control including the user control text property, but
        /// no other non-control text properties on the user control can be localized this way.
        /// </summary>
        /// <param name="userControl">An instance of the UserControl class on which the 
        /// strings should be localized.</param>
        /// <remarks>
        /// <para>For each control on the form, the GetString method is called to retrieve
        /// and localized string for the control.Text property.  Note that empty strings are not processed.
        /// Controls that are localized by the developer instance of ResourceUtilities include the following:</para>
        /// Label, Button, RadioButton, CheckBox, TextBox, MaskedTextBox, Combobox, GroupBox, 
        /// ListView, TreeView, ContextMenu, ContextMenuStrip, and ToolStrip (which covers ToolStripButton,
        /// ToolStripSplitButton, ToolStripMenuItem, and ToolStripDropDownButton).
        /// </remarks>
        public void LoadResourceStrings(UserControl userControl)
        {
            LoadResourceStrings(userControl, null, null);
        }

        /// <summary>
        /// Localizes the text of the controls on the user control including the user control text property, but
        /// no other non-control text properties on the user control can be localized this way.
        /// </summary>
        /// <param name="userControl">An instance of the UserControl class on which the 
        /// strings should be localized.</param>
        /// <param name="toolTip1">The tooltip that should be localized on the user control.</param>
        /// <remarks>
        /// <para>For each control on the form, the GetString method is called to retrieve
        /// and localized string for the control.Text property.  Note that empty strings are not processed.
        /// Controls that are localized by the developer instance of ResourceUtilities include the following:</para>
        /// Label, Button, RadioButton, CheckBox, TextBox, MaskedTextBox, Combobox, GroupBox, 
        /// ListView, TreeView, ContextMenu, ContextMenuStrip, and ToolStrip (which covers ToolStripButton,
        /// ToolStripSplitButton, ToolStripMenuItem, and ToolStripDropDownButton).
        /// </remarks>
        public void LoadResourceStrings(UserControl userControl, ToolTip toolTip1)
        {
            LoadResourceStrings(userControl, toolTip1, null);
        }

        /// <summary>
        /// Localizes the text of the controls on the user control including the user control text property, but
        /// no other non-control text properties on the user control can be localized this way.
        /// </summary>
        /// <param name="userControl">An instance of the UserControl class on which the 
        /// strings should be localized.</param>
        /// <param name="toolTip1">The first tooltip that should be localized on the user control.</param>
        /// <param name="toolTip2">The second tooltip that should be localized on the user control.</param>
        /// <remarks>
        /// <para>For each control on the form, the GetString method is called to retrieve
        /// and localized string for the control.Text property.  Note that empty strings are not processed.
        /// Controls that are localized by the developer instance of ResourceUtilities include the following:</para>
        /// Label, Button, RadioButton, CheckBox, TextBox, MaskedTextBox, Combobox, GroupBox, 
        /// ListView, TreeView, ContextMenu, ContextMenuStrip, and ToolStrip (which covers ToolStripButton,
        /// ToolStripSplitButton, ToolStripMenuItem, and ToolStripDropDownButton).
        /// </remarks>
        public void LoadResourceStrings(UserControl userControl, ToolTip toolTip1, ToolTip toolTip2)
        {
            if (userControl == null)
                return;

            if (_initializeRightToLeftProperties)
                SetRightToLeftProperties(userControl);

            if (userControl.Text.Length > 0)
            {
                userControl.Text = GetString(userControl.Text, true); // Notice strip all "..." characters
            }

            this._toolTip1 = toolTip1;
            this._toolTip2 = toolTip2;
            this.LoadResourceStrings(userControl.Controls);
        }

        /// <summary>
        /// Localizes the text of the controls in the specified control collection.
        /// </summary>
        /// <param name="controls">An instance of the Control.ControlCollection class.</param>
        /// <remarks>
        /// <para>For each control on the form, the GetString method is called to retrieve
        /// and localized string for the control.Text property.  Note that empty strings are not processed.
        /// Controls that are localized by the developer instance of ResourceUtilities include the following:</para>
        /// Label, Button, RadioButton, CheckBox, TextBox, MaskedTextBox, Combobox, GroupBox, 
        /// ListView, TreeView, ContextMenu, ContextMenuStrip, and ToolStrip (which covers ToolStripButton,
        /// ToolStripSplitButton, ToolStripMenuItem, and ToolStripDropDownButton).
        /// </remarks>
        public void LoadResourceStrings(Control.ControlCollection controls)
        {
            if (controls == null || controls.Count == 0)
                return;

            foreach (Control control in controls)
            {
                LoadResourceStrings(control);
            }
        }

        /// <summary>
        /// Localizes the strings on the menu items and submenu items of the specified ContextMenuStrip.
        /// </summary>
        /// <param name="contextMenuStrip">An instance of the ContextMenuStrip class.</param>
        public void LoadResourceStrings(ContextMenuStrip contextMenuStrip)
        {
            this.LoadResourceStrings(contextMenuStrip, false);
        }

        /// <summary>
        /// Localizes the strings on the menu items and submenu items of the specified ContextMenuStrip.
        /// </summary>
        /// <param name="contextMenuStrip">An instance of the ContextMenuStrip class.</param>
        /// <param name="forceReload">True to reload strings even if it has been already loaded.</param>
        public void LoadResourceStrings(ContextMenuStrip contextMenuStrip, bool forceReload)
        {
            if (contextMenuStrip == null)
                return;

            if (_loadedContextMenuStripNames == null)
            {
                _loadedContextMenuStripNames = new List<string>();
            }

            if (!string.IsNullOrEmpty(contextMenuStrip.Name) && _loadedContextMenuStripNames.Contains(contextMenuStrip.Name))
            {
                if (!forceReload)
                    return;

                _loadedContextMenuStripNames.Remove(contextMenuStrip.Name);
            }

            this.LoadToolStripStrings(contextMenuStrip);

            _loadedContextMenuStripNames.Add(contextMenuStrip.Name);
        }

        /// <summary>
        /// Localizes the strings on the menu items and submenu items of the specified ContextMenu.
        /// </summary>
        /// <param name="contextMenu">An instance of the ContextMenu class.</param>
        public void LoadResourceStrings(ContextMenu contextMenu)
        {
            this.LoadResourceStrings(contextMenu, false);
        }

        /// <summary>
        /// Localizes the strings on the menu items and submenu items of the specified ContextMenu.
        /// </summary>
        /// <param name="contextMenu">An instance of the ContextMenu class.</param>
        /// <param name="forceReload">True to reload strings even if it has been already loaded.</param>
        public void LoadResourceStrings(ContextMenu contextMenu, bool forceReload)
        {
            if (contextMenu == null)
                return;

            if (_loadedContextMenuNames == null)
            {
                _loadedContextMenuNames = new List<string>();
            }

            if (_loadedContextMenuNames.Contains(contextMenu.Name))
            {
                if (!forceReload)
                    return;

                _loadedContextMenuNames.Remove(contextMenu.Name);
            }

            foreach (MenuItem item in contextMenu.MenuItems)
            {
                this.LoadToolStripStrings(item);
            }

            _loadedContextMenuNames.Add(contextMenu.Name);
        }

        /// <summary>
        /// Prevate/Recursive method to localize the form/user control controls.
        /// </summary>
        private void LoadResourceStrings(Control control)
        {
            if (control == null)
                return;

            if (_initializeRightToLeftProperties)
                SetRightToLeftLayout(control);

            // Localize any known data members with string values.  If developers have new control types
            // or controls with data members that require localization, they can add them here in a new if statement.
            #region localized string properties

            if (control is Label)
            {
                Label label = ((Label)control);
                if (label != null)
                {
                    if (label.Text.Length > 0)
                    {
                        label.Text = GetString(label.Text);
                    }
                    this.SetToolTipText(label);
                }
            }

            if (control is Button)
            {
                Button button = ((Button)control);
                if (button != null)
                {
                    if (button.Text.Length > 0)
                    {
                        button.Text = GetString(button.Text);
                    }
                    this.SetToolTipText(button);
                }
            }

            if (control is RadioButton)
            {
                RadioButton radio = ((RadioButton)control);
                if (radio != null)
                {
                    if (radio.Text.Length > 0)
                    {
                        radio.Text = GetString(radio.Text);
                    }
                    this.SetToolTipText(radio);
                }
            }

            if (control is CheckBox)
            {
                CheckBox checkBox = ((CheckBox)control);
                if (checkBox != null)
                {
                    if (checkBox.Text.Length > 0)
                    {
                        checkBox.Text = GetString(checkBox.Text);
                    }
                    this.SetToolTipText(checkBox);
                }
            }

            if (control is TextBox)
            {
                TextBox textBox = ((TextBox)control);
                if (textBox != null)
                {
                    if (textBox.Text.Length > 0)
                    {
                        textBox.Text = GetString(textBox.Text);
                    }
                    this.SetToolTipText(textBox);
                }
            }

            if (control is MaskedTextBox)
            {
                MaskedTextBox textBox = ((MaskedTextBox)control);
                if (textBox != null)
                {
                    if (textBox.Text.Length > 0)
                    {
                        textBox.Text = GetString(textBox.Text);
                    }
                    this.SetToolTipText(textBox);
                }
            }

            if (control is ComboBox)
            {
                ComboBox combo = ((ComboBox)control);
                if (combo != null)
                {
                    if (combo.Text.Length > 0)
                    {
                        combo.Text = GetString(combo.Text);
                    }
                    this.SetToolTipText(combo);
                }
            }

            if (control is GroupBox)
            {
                GroupBox group = ((GroupBox)control);
                if (group != null)
                {
                    if (group.Text.Length > 0)
                    {
                        group.Text = GetString(group.Text);
                    }
                    this.SetToolTipText(group);
                }
            }

            if (control is ListView)
            {
                ListView list = ((ListView)control);
                if (list != null)
                {
                    foreach (ColumnHeader item in list.Columns)
                    {
                        if (item.Text.Length > 0)
                        {
                            item.Text = GetString(item.Text);
                        }
                    }
                    foreach (ListViewItem item in list.Items)
                    {
                        this.LoadResourceStrings(item);
                    }
                }
            }

            if (control is TreeView)
            {
                TreeView tree = ((TreeView)control);
                if (tree != null)
                {
                    foreach (TreeNode item in tree.Nodes)
                    {
                        this.LoadResourceStrings(item);
                    }
                }
            }

            if (control is ToolStrip || control is MenuStrip)
            {
                // ToolStripMenuItems will get strings on subitems also
                this.LoadToolStripStrings(control);
            }

            if (control is TabControl)
            {
                TabControl tabControl = (TabControl)control;
                if (tabControl != null)
                {
                    foreach (TabPage tp in tabControl.TabPages)
                    {
                        if (!string.IsNullOrEmpty(tp.Text))
                            tp.Text = this.GetString(tp.Text);
                        if (!string.IsNullOrEmpty(tp.ToolTipText))
                            tp.ToolTipText = this.GetString(tp.ToolTipText, true);
                    }
                }
            }

            if (control is DataGridView)
            {
                DataGridView dataGrid = (DataGridView)control;
                if (dataGrid != null)
                {
                    foreach (DataGridViewColumn dataColumn in dataGrid.Columns)
                    {
                        if (!string.IsNullOrEmpty(dataColumn.HeaderText))
                            dataColumn.HeaderText = this.GetString(dataColumn.HeaderText);
                        if (!string.IsNullOrEmpty(dataColumn.ToolTipText))
                            dataColumn.ToolTipText = this.GetString(dataColumn.ToolTipText, true);
                    }
                }
            }

            #endregion

            // There may be child controls on all controls.  Any other controls that have localized data members,
            // should recurse here to localize the child controls.  One example would be GroupBox, which does not
            // have an ObjectItems or Items property, but should have its child controls localized.
            #region recurse child controls

            if (control.HasChildren)
            {
                foreach (Control childControl in control.Controls)
                {
                    this.LoadResourceStrings(childControl);
                }
            }

            #endregion
        }

        /// <summary>
        /// Set up the ToolTips with the strings in the resource library.
        /// </summary>
        /// <param name="control"></param>
        private void SetToolTipText(Control control)
        {
            if ((_toolTip1 != null) && (!string.IsNullOrEmpty(_toolTip1.GetToolTip(control))))
                _toolTip1.SetToolTip(control, GetString(_toolTip1.GetToolTip(control), true));
            if ((_toolTip2 != null) && (!string.IsNullOrEmpty(_toolTip2.GetToolTip(control))))
                _toolTip2.SetToolTip(control, GetString(_toolTip2.GetToolTip(control), true));
        }

        /// <summary>
        /// Localize the trees on the form.
        /// </summary>
        /// <param name="node"></param>
        private void LoadResourceStrings(TreeNode node)
        {
            if (node == null)
                return;

            if (node.Text.Length > 0)
            {
                node.Text = this.GetString(node.Text);
            }

            if (!string.IsNullOrEmpty(node.ToolTipText))
                node.ToolTipText = this.GetString(node.ToolTipText, true);

            this.LoadResourceStrings(node.ContextMenuStrip);
            this.LoadResourceStrings(node.ContextMenu);
            foreach (TreeNode child in node.Nodes)
            {
                this.LoadResourceStrings(child);
            }
        }

        /// <summary>
        /// Localize the ListViews on the form.
        /// </summary>
        /// <param name="item"></param>
        private void LoadResourceStrings(ListViewItem item)
        {
            if (item == null)
                return;

            if (item.Text.Length > 0)
            {
                item.Text = this.GetString(item.Text);
            }

            if (!string.IsNullOrEmpty(item.ToolTipText))
                item.ToolTipText = this.GetString(item.ToolTipText, true);

            foreach (ListViewItem.ListViewSubItem subItem in item.SubItems)
            {
                if (!string.IsNullOrEmpty(subItem.Text))
                    subItem.Text = this.GetString(subItem.Text);
            }
        }

        /// <summary>
        /// Localze the MenuItems and SubItems on the form and the ToolTips.
        /// </summary>
        /// <param name="toolStripObject"></param>
        private void LoadToolStripStrings(object toolStripObject)
        {
            // If the type is not supported this method will just fizzle out and do nothing when it falls through all the 
            // if statements (below).  Developers can add new supporting functionality to this function to handle localization
            // of new types.

            if (toolStripObject == null)
                return;

            // Verify type
            if (toolStripObject is ToolStripButton)
            {
                ToolStripButton toolStripButton = toolStripObject as ToolStripButton;
                if (toolStripButton.Text.Length > 0)
                {
                    toolStripButton.Text = GetString(toolStripButton.Text);
                }

                if (!string.IsNullOrEmpty(toolStripButton.ToolTipText) && (toolStripButton.ToolTipText != toolStripButton.Text))
                    toolStripButton.ToolTipText = GetString(toolStripButton.ToolTipText, true);
            }

            if (toolStripObject is ToolStripSplitButton)
            {
                ToolStripSplitButton toolStripSplitButton = toolStripObject as ToolStripSplitButton;
                if (toolStripSplitButton.Text.Length > 0)
                {
                    toolStripSplitButton.Text = GetString(toolStripSplitButton.Text);
                }

                if (!string.IsNullOrEmpty(toolStripSplitButton.ToolTipText) && (toolStripSplitButton.ToolTipText != toolStripSplitButton.Text))
                    toolStripSplitButton.ToolTipText = GetString(toolStripSplitButton.ToolTipText, true);

                if (toolStripSplitButton.HasDropDownItems)
                {
                    foreach (ToolStripItem item in toolStripSplitButton.DropDownItems)
                    {
                        this.LoadToolStripStrings(item);
                    }
                }
            }

            if (toolStripObject is ToolStripMenuItem)
            {
                ToolStripMenuItem toolStripMenuItem = toolStripObject as ToolStripMenuItem;
                if (toolStripMenuItem != null)
                {
                    // Get translated value
                    if (toolStripMenuItem.Text.Length > 0)
                    {
                        toolStripMenuItem.Text = GetString(toolStripMenuItem.Text);
                    }

                    if (!string.IsNullOrEmpty(toolStripMenuItem.ToolTipText) && (toolStripMenuItem.ToolTipText != toolStripMenuItem.Text))
                        toolStripMenuItem.ToolTipText = GetString(toolStripMenuItem.ToolTipText, true);

                    if (toolStripMenuItem.HasDropDownItems)
                    {
                        foreach (ToolStripItem item in toolStripMenuItem.DropDownItems)
                        {
                            this.LoadToolStripStrings(item);
                        }
                    }
                }
            }

            if (toolStripObject is MenuItem)
            {
                MenuItem menuItem = toolStripObject as MenuItem;
                if (menuItem != null && menuItem.Text.Length > 0)
                    menuItem.Text = GetString(menuItem.Text);

                if (menuItem != null)
                {
                    foreach (MenuItem child in menuItem.MenuItems)
                    {
                        this.LoadToolStripStrings(child);
                    }
                }
            }

            if (toolStripObject is ToolStrip)
            {
                ToolStrip toolStrip = toolStripObject as ToolStrip;
                if (toolStrip != null)
                {
                    // Get ToolStrip translated value
                    if (toolStrip.Text.Length > 0)
                    {
                        toolStrip.Text = GetString(toolStrip.Text);
                    }

                    if (toolStrip.Items.Count > 0)
                    {
                        foreach (ToolStripItem item in toolStrip.Items)
                        {
                            this.LoadToolStripStrings(item);
                        }
                    }
                }
            }

            if (toolStripObject is ToolStripDropDownButton)
            {
                ToolStripDropDownButton toolStripButton = toolStripObject as ToolStripDropDownButton;
                if (toolStripButton != null)
                {
                    // Get translated value
                    if (toolStripButton.Text.Length > 0)
                    {
                        toolStripButton.Text = GetString(toolStripButton.Text);
                    }

                    if (!string.IsNullOrEmpty(toolStripButton.ToolTipText) && (toolStripButton.ToolTipText != toolStripButton.Text))
                        toolStripButton.ToolTipText = GetString(toolStripButton.ToolTipText, true);

                    if (toolStripButton.HasDropDownItems)
                    {
                        foreach (ToolStripItem item in toolStripButton.DropDownItems)
                        {
                            this.LoadToolStripStrings(item);
                        }
                    }
                }
            }

            if (toolStripObject is ToolStripComboBox)
            {
                ToolStripComboBox toolStripCombo = toolStripObject as ToolStripComboBox;
                if (toolStripCombo != null)
                {
                    if (toolStripCombo.Text.Length > 0)
                    {
                        toolStripCombo.Text = GetString(toolStripCombo.Text);
                    }

                    if (!string.IsNullOrEmpty(toolStripCombo.ToolTipText) && (toolStripCombo.ToolTipText != toolStripCombo.Text))
                        toolStripCombo.ToolTipText = GetString(toolStripCombo.ToolTipText, true);

                    if (toolStripCombo.Items.Count > 0)
                    {
                        foreach (object item in toolStripCombo.Items)
                        {
                            this.LoadToolStripStrings(item);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Retrieves a localized string for the specified resource name.
        /// </summary>
        /// <param name="resourceName">
        /// The name of the resource unique within the language resouce assembly to retrieve.
        /// </param>
        /// <returns>
        /// A localized string indicated by the specified resource name is the current culture; 
        /// null if a localized string with the specified name cannot be found in a resource set.
        /// </returns>
        /// <remarks>
        /// This method returns the localized string indicated by the resourceName argument 
        /// for the culture of the current thread.  If it is not found in the ResourceSet for 
        /// the culture, then it looks for it in the ResourceSet for the parent culture. 
        /// Developers can add GetString() calls to the forms in their project as they wish, 
        /// but GetString should be called prior to calling MessageBox methods or passing strings
        /// to methods that do not automatically look up resources from the string library.
        /// GetString also supports expanded inline macros.  These inline macros should be 
        /// entered as part of the string resources as $(Macro).  These macros are defined by the
        /// developer usually within the language resource library.  There a macro can consist
        /// of any inline resource defined by the developer that is preceeded by $(.  An example
        /// might look like "$(1) $(2).  $(3)  Or "$(4) $(5).  $(6)"  Where if strings in the 
        /// resources are defined as 1 = "The", 2 = "Quick", 3 = "Brown", 4 = "The", 5 = "Slow",
        /// and 6 = "Fox", the results for each of the above examples would be "The Quick Brown"
        /// and "The Slow Fox" respectively.  These inline macros mainly facilitate higher level 
        /// nested resources such as ProductName or ProductRevision.  These things should also be 
        /// defined only once in the string library for easier maintainance. GetString() will return 
        /// null if a string cannot be found for the given resource name.
        /// </remarks>
        public string GetString(string resourceName)
        {
            return GetString(resourceName, false);
        }

        /// <summary>
        /// Retrieves a localized string for the specified resource name.
        /// </summary>
        /// <param name="resourceName">
        /// The name of the resource unique within the language resouce assembly to retrieve.
        /// </param>
        /// <param name="stripAmpersands">A flag to remove any ampersands.</param>
        /// <returns>
        /// A localized string indicated by the specified resource name is the current culture; 
        /// null if a localized string with the specified name cannot be found in a resource set.
        /// </returns>
        /// <remarks>
        /// This method returns the localized string indicated by the resourceName argument 
        /// for the culture of the current thread.  If it is not found in the ResourceSet for 
        /// the culture, then it looks for it in the ResourceSet for the parent culture. 
        /// Developers can add GetString() calls to the forms in their project as they wish, 
        /// but GetString should be called prior to calling MessageBox methods or passing strings
        /// to methods that do not automatically look up resources from the string library.
        /// GetString also supports expanded inline macros.  These inline macros should be 
        /// entered as part of the string resources as $(Macro).  These macros are defined by the
        /// developer usually within the language resource library.  There a macro can consist
        /// of any inline resource defined by the developer that is preceeded by $(.  An example
        /// might look like "$(1) $(2).  $(3)  Or "$(4) $(5).  $(6)"  Where if strings in the 
        /// resources are defined as 1 = "The", 2 = "Quick", 3 = "Brown", 4 = "The", 5 = "Slow",
        /// and 6 = "Fox", the results for each of the above examples would be "The Quick Brown"
        /// and "The Slow Fox" respectively.  These inline macros mainly facilitate higher level 
        /// nested resources such as ProductName or ProductRevision.  These things should also be 
        /// defined only once in the string library for easier maintainance. GetString() will return 
        /// null if a string cannot be found for the given resource name.
        /// </remarks>
        public string GetString(string resourceName, bool stripAmpersands)
        {
            if (_resourceManager == null || resourceName == null)
                return resourceName;

            String text = _resourceManager.GetString(resourceName);
            if (text == null)
            {
                text = ExpandInLineMacros(resourceName);
            }
            else
            {
                text = ExpandInLineMacros(text);
            }

            if (text.Length > 0)
            {
                text = text.Replace(cst_MacroNewLine1, Environment.NewLine);
                text = text.Replace(cst_MacroNewLine2, Environment.NewLine);
            }

            // Strip the ampersands when requested
            if (stripAmpersands)
                text = RemoveSpecialCharacters(text, true);

            return text;
        }

        #endregion
    }
}
