/*
 * Process-wide static settings that the portal browser's controls and dialogs read directly, with
 * no instance needed. The application assigns them, usually once at startup: the add-or-open
 * callback shared by several controls, the search service, the sizes of the detail windows, the
 * loading placeholder and the search filters. Because every member is static, a value set here is
 * seen at once by every window that reads it. The layout direction alone is computed rather than
 * stored, and the share dialog applies it to itself when it is built.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;

namespace ESRI.ArcGIS.MapCenter
{
    /// <summary>
    /// Settings, etc. for MapCenter
    /// </summary>
    public class MapCenterEnvironment
    {
        /// <summary>
        /// Settings a callback to add an item to the map or open it.   This is useful when GetItem returns a url, such as when using with 
        /// the selected state of the map.  The callback is used by multiple controls in MapCenter so it only needs to be setup once.
        /// </summary>
        public static EventHandler<AddOrOpenItemEventArgs> AddOrOpenItemCallback;

        /// <summary>
        /// Gets the online search
        /// </summary>
        public static OnlineSearch OnlineSearch { get; set; }

        /// <summary>
        /// Gets or sets the width of the details window.  The application may set this to control
        /// the width of the details window.
        /// </summary>
        /// <value>
        /// The width of the details window.
        /// </value>
        public static GridLength DetailsWindowWidth { get; set; }

        /// <summary>
        /// Gets or sets the height of the group details window.  The applicaiton may set this to control 
        /// the window.
        /// </summary>
        /// <value>
        /// The height of the group details window.
        /// </value>
        public static GridLength GroupDetailsWindowHeight { get; set; }

        /// <summary>
        /// Gets or sets the height of the featured organization window.  The applicaiton may set this to control 
        /// the height of the window
        /// </summary>
        /// <value>
        /// The height of the feature organization window.
        /// </value>
        public static GridLength FeaturedOrganizationWindowHeight {get;set;}

        /// <summary>
        /// Gets or sets the search loading item.
        /// </summary>
        /// <value>
        /// The search loading item.
        /// </value>
        public static Border SearchLoadingItem { get; set; }

        public static List<string> ValidTypes { get; set; }

        /// <summary>
        /// Data transportation filter
        /// </summary>
        public static string DataFilter { get; set; }

        public static bool ShowMapsAndData { get; set; }

        /// <summary>
        /// Nothing is cached, so every read checks the current UI culture again and a culture
        /// change shows up in the next window that reads it.
        /// </summary>
        public static FlowDirection FlowDirection
        {
            get
            {
                // For example, a right-to-left UI culture gives RightToLeft, and any other culture
                // gives LeftToRight.
                if (CultureInfo.CurrentUICulture.TextInfo.IsRightToLeft)
                {
                    return FlowDirection.RightToLeft;
                }
                else
                {
                    return FlowDirection.LeftToRight;
                }
            }
        }

        public static bool OnlySearchOrg { get; set; }
        public static bool OnlyGroupSearchOrg { get; set; }
    }
}
