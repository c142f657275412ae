/*
 * Collects name and description pairs and renders them as one table row for XML doc output. The
 * row has a label cell holding the section name, then a cell with one paragraph per item.
 */
using System.Collections.Generic;
using JetBrains.MelbeTra.Feature.Services.QuickDoc.Render;
using JetBrains.UI.RichText;
using JetBrains.Util;

namespace JetBrains.Rider.Backend.Features.QuickDoc
{
  public class ParamSection : TableSection, IXmlDocSectionWithItems
{
        private readonly List<Item> myItems = new List<Item>();
        public ParamSection(string name) : base(name, false)
        {
        }

        /// <summary>
        /// The section counts as empty until AddItem has stored at least one pair.
        /// </summary>
        public override bool IsEmpty => myItems.IsEmpty();

        public override RichText GetText(XmlDocHtmlUtil.HTMLBuilder htmlBuilder)
        {
            var text = new RichText();
            text.Append($"<tr><td valign='top' class='section'><p>{Name}:</td><td valign='top'>");
            foreach (var item in myItems)
            {
                // Each item renders as its name in bold, an en dash, then its description.
                text.Append($"<p><b>{item.Name}</b> &ndash; ", TextStyle.Default);
                text.Append(item.Description);
            }
            text.Append("</td>", TextStyle.Default);
            return text;
        }

        public void AddItem(RichText name, RichText description, string direction)
        {
            myItems.Add(new Item(name, description));
        }

        private readonly struct Item
        {
            public Item(RichText name, RichText description)
            {
                Name = name;
                Description = description;
            }

            public readonly RichText Name;
            public readonly RichText Description;
        }
    }
}
