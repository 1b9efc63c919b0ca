/*
 * Pages the runtime entities table and draws its paging toolbar. Filter takes the already sorted
 * and filtered rows, records how many there are, pulls the current page back into range and trims
 * the list in place to that page's rows. Gui shows the page number, page total, row count, a page
 * size that is editable when both size delegates are set, first/previous/next/last buttons and a
 * go-to-record popup. Page changes from the toolbar fire OnChange so the owner can rebuild and
 * filter the list again.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace BansheeGz.BGDatabase
{
    public class BGRuntimePager : BGRuntimeEntityFilterI
    {
        /// <summary>
        /// Used whenever no size getter is set or the getter returns zero or less.
        /// </summary>
        public const int DefaultPageSize = 20;


        public event Action OnChange;

        private Func<int> totalProvider;
        /// <summary>
        /// Row count seen by the last Filter call; Gui caps it at the provider's total.
        /// </summary>
        private int count;
        /// <summary>
        /// Zero-based page index.
        /// </summary>
        private int page;

        /// <summary>
        /// The page size lives outside the pager; the size box is editable only when both delegates
        /// are set.
        /// </summary>
        public Func<int> SizeGetter;
        public Action<int> SizeSetter;

        private GUIContent pageContent;

        private int pageSize = DefaultPageSize;
        public BGGUICustomization guiCustomization;
        public bool RequireSortedList => true;

        public BGRuntimePager(Func<int> totalProvider)
        {
            this.totalProvider = totalProvider;
            pageContent = new GUIContent("Page:", "Pagination widget. Current page/Total pages, [Filtered rows (if any)/Total rows], rows per page.");
        }


        public int Page
        {
            get { return page; }
            // Setting through the property fires OnChange, while Filter and the toolbar buttons
            // assign the field directly.
            set
            {
                page = value;
                FireEvent();
            }
        }

        private int PageSize
        {
            get
            {
                if (SizeGetter == null) return DefaultPageSize;
                var size = SizeGetter();
                return size <= 0 ? DefaultPageSize : size;
            }
            // Values below 1 are raised to 1, e.g. 0 becomes 1; with no setter the value is
            // dropped.
            set { SizeSetter?.Invoke(Mathf.Max(1, value)); }
        }


        public void Filter(List<BGEntity> entities)
        {
            // A null list leaves count and page unchanged.
            if (entities == null) return;

            count = entities.Count;
            int pageSize = PageSize;

            //looks like we filtered too much, go back to the last page with rows
            if (pageSize * page >= count)
            {
                // Example: 45 rows, size 20, page 5 gives page 2 (rows 40-44); 40 rows give page 1
                // (rows 20-39).
                page = Mathf.Max(0, Mathf.CeilToInt(1.0f * count / pageSize) - 1);
            }


            // Example: 45 rows, size 20, page 2 gives start 40 and end 45 rather than 60.
            int start = page * pageSize;
            int end = start + pageSize > count ? count : start + pageSize;

            // The tail is cut first, so start and end still index the original list when the head
            // is cut.
            if (end < entities.Count) entities.RemoveRange(end, entities.Count - end);

            if (start > 0) entities.RemoveRange(0, start);
        }

        void Label(string message, GUIStyle style = null, params GUILayoutOption[] options)
        {
            Label(new GUIContent(message), style);
        }

        void Label(GUIContent message, GUIStyle style = null, params GUILayoutOption[] options)
        {
            style = style ?? BGRuntimeStyle.Editor_label;

            // The toolbar style is swapped in only when the customization adds extra font size.
            if (guiCustomization == null || guiCustomization.tableToolbarFontSizeExtra == 0)
                GUILayout.Label(message, style, options);
            else GUILayout.Label(message, guiCustomization.GetToolbarStyle(style), options);
        }


        string TextField(string value, GUIStyle style = null, params GUILayoutOption[] options)
        {
            style = style ?? BGRuntimeStyle.Editor_textField;

            return guiCustomization == null || guiCustomization.tableToolbarFontSizeExtra == 0 ? GUILayout.TextField(value, style, options) : GUILayout.TextField(value, guiCustomization.GetToolbarStyle(style), options);
        }

        bool Button(string value, params GUILayoutOption[] options)
        {
            var style = BGRuntimeStyle.Button;

            return guiCustomization == null || guiCustomization.tableToolbarFontSizeExtra == 0 ? GUILayout.Button(value, style, options) : GUILayout.Button(value, guiCustomization.GetToolbarStyle(style), options);
        }

        public void Gui()
        {
            // Keeps the shown count no larger than the total rows.
            if (totalProvider != null && count > totalProvider()) count = totalProvider();//wrong count but oh well.


            // Number of pages, e.g. 45 rows of 20 give 3; zero rows give 0.
            int end = (int) Mathf.Ceil(1.0f * count / PageSize);

            // Pulls the page back into range through the property, so OnChange fires; with zero
            // pages the page is left as it is.
            if (Page + 1 > end && end > 0) Page = end - 1;

            Label(pageContent);

            Label((page + 1).ToString());
            // Zero pages are shown as one.
            GUIContent msgEnd = new GUIContent("/ " + (end == 0 ? 1 : end), "Number of pages");

            GUIStyle pageLabel = guiCustomization == null ? BGRuntimeStyle.Editor_label : guiCustomization.GetToolbarStyle(BGRuntimeStyle.Editor_label);
            float width = pageLabel.CalcSize(msgEnd).x;
            Label(msgEnd, pageLabel, GUILayout.Width(width));

            // True when filtering left fewer rows than the total, shown e.g. as [12/45] in red.
            bool countModified = totalProvider != null && totalProvider() != count;
            // A copied style, so the red text does not alter the shared label style.
            var style = countModified ? new GUIStyle(BGRuntimeStyle.Editor_label) {normal = {textColor = Color.red}} : BGRuntimeStyle.Editor_label;
            if (guiCustomization != null) style = guiCustomization.GetToolbarStyle(style);


            var message = new GUIContent("[" + (countModified ? count + "/" + totalProvider() : "" + count) + "]", "Total number of rows");
            width = style.CalcSize(message).x;
            Label(message, style, GUILayout.Width(width));

            if (SizeGetter == null || SizeSetter == null)
            {
                Label("" + PageSize);
            }
            else
            {
                var sizeStr = TextField("" + PageSize, BGRuntimeStyle.Editor_textField, GUILayout.Width(40));
                // The box is refilled from PageSize on every pass, so only text that parses to a
                // different number takes effect, and it does so at once; ExitGUI then ends this
                // pass.
                if (!string.Equals(sizeStr, "" + PageSize) && int.TryParse(sizeStr, out var newSize))
                {
                    PageSize = newSize;
                    FireEvent();
                    GUIUtility.ExitGUI();
                }
            }

            style = guiCustomization == null ? BGRuntimeStyle.Button : guiCustomization.GetToolbarStyle(BGRuntimeStyle.Button);
            // Height for the texture buttons, measured from a sample button label.
            float height = style.CalcSize(new GUIContent(">>")).y;

            GUILayoutOption[] options = {GUILayout.Width(28), GUILayout.Height(height)};

            // First and previous are disabled on page 0; next and last are disabled on the last
            // page, and also when there are no pages.
            using (BGUsingRuntime.DisableGUI(page == 0))
                if (GUILayout.Button(BGBinaryRuntimeResources.BGFirst.Texture, BGRuntimeStyle.Button, options))
                {
                    page = 0;
                    Refresh();
                }

            using (BGUsingRuntime.DisableGUI(page == 0))
                if (GUILayout.Button(BGBinaryRuntimeResources.BGPrevious.Texture, BGRuntimeStyle.Button, options))
                {
                    page--;
                    Refresh();
                }

            using (BGUsingRuntime.DisableGUI(page + 1 >= end))
                if (GUILayout.Button(BGBinaryRuntimeResources.BGNext.Texture, BGRuntimeStyle.Button, options))
                {
                    page++;
                    Refresh();
                }

            using (BGUsingRuntime.DisableGUI(page + 1 >= end))
                if (GUILayout.Button(BGBinaryRuntimeResources.BGLast.Texture, BGRuntimeStyle.Button, options))
                {
                    page = end - 1;
                    Refresh();
                }

            if (Button("Go", GUILayout.Width(style.CalcSize(new GUIContent("Go")).x)))
            {
                // Captured by the popup callback, so the typed text survives between its GUI
                // passes.
                var rowsNumberStr = "";
                BGRuntimeDatabaseEditor.Popup(300, 40, "Go to record #", () =>
                {
                    bool exit = false;
                    BGRuntimeUtility.Horizontal(() =>
                    {
                        // Record numbers are zero-based positions among the rows counted by
                        // Filter.
                        GUILayout.Label("Record # (0-" + (count - 1) + ")", guiCustomization == null ? BGRuntimeStyle.Editor_label : guiCustomization.GetToolbarStyle(BGRuntimeStyle.Editor_label));

                        rowsNumberStr = GUILayout.TextField(rowsNumberStr, guiCustomization == null ? BGRuntimeStyle.Editor_textField : guiCustomization.GetToolbarStyle(BGRuntimeStyle.Editor_textField));

                        if (Button("Go", GUILayout.Width(40)))
                        {
                            if (int.TryParse(rowsNumberStr, out var index))
                            {
                                // Out-of-range or unparsable input keeps exit false and changes
                                // nothing.
                                if (index >= 0 && index < count)
                                {
                                    // E.g. record 45 with page size 20 goes to page 2.
                                    page = index / PageSize;
                                    BGRuntimeUtility.ResetHotControl();
                                    FireEvent();
                                    exit = true;
                                }
                            }
                        }
                    });
                    return exit;
                });
            }
        }

        /// <summary>
        /// Clears the hot control and notifies listeners, then ExitGUI aborts the rest of the
        /// current GUI pass, whose layout was built for the old page.
        /// </summary>
        void Refresh()
        {
            BGRuntimeUtility.ResetHotControl();
            FireEvent();
            GUIUtility.ExitGUI();
        }


        void FireEvent()
        {
            OnChange?.Invoke();
        }
    }
}
