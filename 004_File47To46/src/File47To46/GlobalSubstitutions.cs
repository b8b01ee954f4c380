/*
 * Moves a document's global substitutions into its main definition and main component. Each Sub
 * under the GlobalSubstitutions element becomes a text parameter inside a form category and also a
 * matching property inside a paramlist. Convert first locates the three elements it needs.
 * ConvertGS then builds the new form and paramlist through convertParameter and the create
 * helpers, and Convert swaps them in and deletes the source element. Values come from each Sub's
 * own default, or from the value set named as current when the settings ask for current values. If
 * any of the three elements is missing, the document is left untouched.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;

namespace File47To46
{
    static class GlobalSubstitutions
    {
        #region Methods

        /// <summary>
        /// Converts the specified document
        /// </summary>
        /// <param name="doc">The doc.</param>
        /// <param name="settings">The settings.</param>
        public static void Convert(XmlDocument doc, Settings settings)
        {
            // The GlobalSubstitutions element directly under the root is the source; without it
            // there is nothing to convert.
            var gs = findGlobalSubs(doc.DocumentElement);
            if (gs == null) return;
            var def_main = findMainDefinition(doc.DocumentElement);
            var stn_main = findMainComponennt(doc.DocumentElement);
            // Both targets are checked before anything is built or removed, so a document without
            // a Main definition or a Main station component keeps its global substitutions
            // unchanged.
            if (def_main == null) return;
            if (stn_main == null) return;
            var legacy = GlobalSubstitutions.ConvertGS(doc, gs, settings);
            // Any existing form under the Main definition is replaced, not merged: its content is
            // discarded and the generated form is appended as the last child.
            var old_form = def_main.SelectSingleNode("form") as XmlElement;
            if (old_form != null)
                def_main.RemoveChild(old_form);
            def_main.AppendChild(legacy.Form);
            // Likewise the component's existing paramlist is dropped, so the component carries
            // only the generated properties.
            var old_params = Tools.SelectParamlist(stn_main);
            if (old_params != null)
                stn_main.RemoveChild(old_params);
            stn_main.AppendChild(legacy.ParamList);
            // The source element is removed last, once its content has been copied into both
            // targets.
            gs.ParentNode.RemoveChild(gs);
        }

        /// <summary>
        /// Builds the empty form and paramlist first, so callers get both elements even when there
        /// is no Sub list. Each usable Sub adds a property to the paramlist at once and a parameter
        /// to its category bucket. The buckets are turned into category elements afterwards.
        /// </summary>
        private static LegacyGs ConvertGS(XmlDocument doc, XmlElement xml_gs, Settings settings)
        {
            if (doc == null) return null;
            var result = new LegacyGs()
            {
                Form = createForm(doc),
                ParamList = createParamlist(doc),
            };
            if (xml_gs == null) return result;
            var list_subs = xml_gs.SelectSingleNode("List[@classid=\"Sub\"]") as XmlElement;
            if (list_subs == null) return result;
            XmlElement selected_set = null;
            // With any other value style the set stays null, and getValue falls back to each Sub's
            // own "value" param.
            if (settings.GlobalSubsValuesStyle == GlobalSubsValuesStyle.CurrentValues)
                selected_set = findSelectedSet(xml_gs);
            // Groups parameters by their "cat" value so that Subs sharing a category end up in one
            // category element. For example, three Subs with cat "A", "B", "A" give two
            // categories, with A holding two parameters.
            var categories = new Dictionary<string, List<XmlElement>>();
            foreach (var n in list_subs.SelectNodes("Sub"))
            {
                var xml_sub = n as XmlElement;
                if (xml_sub == null) continue;
                var gsub = GlobalSubstitutions.convertParameter(doc, xml_sub, selected_set);
                if (gsub == null) continue;
                // A Sub is only kept when both halves exist, so the form and the paramlist stay in
                // step.
                if (gsub.Parameter == null || gsub.Property == null) continue;
                if (!categories.ContainsKey(gsub.Category))
                    categories.Add(gsub.Category, new List<XmlElement>());
                categories[gsub.Category].Add(gsub.Parameter);
                result.ParamList.AppendChild(gsub.Property);
            }
            foreach (var key in categories.Keys)
            {
                var cat = createCategory(doc, key, categories[key]);
                if (cat == null) continue;
                result.Form.AppendChild(cat);
            }
            return result;
        }

        /// <summary>
        /// Reads the Sub's name, default value, group and category from its paramlist and returns
        /// both generated elements. A Sub without a paramlist or with an empty name yields null,
        /// and the caller skips it.
        /// </summary>
        private static GlobalSub convertParameter(XmlDocument doc, XmlElement xml_sub, XmlElement xml_set)
        {
            if (doc == null)
                return null;
            if (xml_sub == null)
                return null;
            var xml_sub_params = Tools.SelectParamlist(xml_sub);
            if (xml_sub_params == null)
                return null;
            var name = Tools.GetParam(xml_sub_params, "name");
            var default_value = Tools.GetParam(xml_sub_params, "value");
            var value = GlobalSubstitutions.getValue(name, xml_set, default_value);
            var group = Tools.GetParam(xml_sub_params, "group");
            var cat = Tools.GetParam(xml_sub_params, "cat");
            if (string.IsNullOrEmpty(name)) return null;
            return new GlobalSub()
            {
                Category = cat,
                Parameter = GlobalSubstitutions.createParameter(doc, name, group, value),
                Property = Tools.CreateParam(doc, name, value),
            };
        }

        /// <summary>
        /// Looks up the param with the Sub's name in the selected value set and returns its value
        /// attribute. Any missing piece (no set, empty name, no paramlist, no matching param) falls
        /// back to the default. For example, name "X" with default "1" and a set holding X = "5"
        /// gives "5".
        /// </summary>
        private static string getValue(string name, XmlElement xml_set, string default_value)
        {
            if (xml_set == null)
                return default_value;
            if (string.IsNullOrEmpty(name))
                return default_value;
            var xml_params = Tools.SelectParamlist(xml_set);
            if (xml_params == null)
                return default_value;
            var xml_param = Tools.SelectParam(xml_params, name);
            if (xml_param == null)
                return default_value;
            return xml_param.GetAttribute("value");
        }

        /// <summary>
        /// The description repeats the name, and the parameter is plain text that may be empty. The
        /// value section carries the resolved value, cond is "true", and help, regex and error_msg
        /// are left blank.
        /// </summary>
        private static XmlElement createParameter(XmlDocument doc, string name, string group, string value)
        {
            var xml_param = doc.CreateElement("parameter");
            xml_param.SetAttribute("name", name);
            xml_param.SetAttribute("desc", name);
            xml_param.SetAttribute("group", group);
            xml_param.SetAttribute("type", "Text");
            xml_param.SetAttribute("helpmode", "Overwrite");
            xml_param.SetAttribute("allowemptystr", "true");
            xml_param.AppendChild(GlobalSubstitutions.createTextSection(doc, "value", value));
            xml_param.AppendChild(GlobalSubstitutions.createTextSection(doc, "cond", "true"));
            xml_param.AppendChild(GlobalSubstitutions.createTextSection(doc, "help", string.Empty));
            xml_param.AppendChild(GlobalSubstitutions.createTextSection(doc, "regex", string.Empty));
            xml_param.AppendChild(GlobalSubstitutions.createTextSection(doc, "error_msg", string.Empty));
            return xml_param;
        }

        /// <summary>
        /// A category with an empty name is labelled "Global Substitutions". It holds a cond
        /// section of "true" followed by the parameters in the order they were collected.
        /// </summary>
        private static XmlElement createCategory(XmlDocument doc, string name, List<XmlElement> parameters)
        {
            if (doc == null)
                return null;
            if (parameters == null)
                return null;
            if (string.IsNullOrEmpty(name)) name = "Global Substitutions";
            var xml_category = doc.CreateElement("category");
            xml_category.SetAttribute("name", name);
            xml_category.AppendChild(createTextSection(doc, "cond", "true"));
            foreach (var p in parameters)
                xml_category.AppendChild(p);
            return xml_category;
        }

        /// <summary>
        /// A new form has an empty name, a fixed size of 320 by 400 and a splitter at 60.
        /// </summary>
        private static XmlElement createForm(XmlDocument doc)
        {
            if (doc == null)
                return null;
            var xml_form = doc.CreateElement("form");
            xml_form.SetAttribute("name", string.Empty);
            xml_form.SetAttribute("w", "320");
            xml_form.SetAttribute("h", "400");
            xml_form.SetAttribute("splitter", "60");
            return xml_form;
        }

        /// <summary>
        /// The paramlist is created with an empty name and link "-1".
        /// </summary>
        private static XmlElement createParamlist(XmlDocument doc)
        {
            if (doc == null)
                return null;
            var xml_pl = doc.CreateElement("paramlist");
            xml_pl.SetAttribute("name", string.Empty);
            xml_pl.SetAttribute("link", "-1");
            return xml_pl;
        }

        /// <summary>
        /// Every value, cond, help, regex and error_msg child is made here, so this one place
        /// decides how their text is written.
        /// </summary>
        private static XmlElement createTextSection(XmlDocument doc, string name, string value)
        {
            if (doc == null)
                return null;
            var xml_section = doc.CreateElement(name);
            Tools.SetInnerText(xml_section, value);
            return xml_section;
        }

        /// <summary>
        /// Only a Definition named Main directly under the definitions element is accepted; the
        /// first match wins.
        /// </summary>
        private static XmlElement findMainDefinition(XmlElement xml_root)
        {
            var xml_defs = xml_root
                ?.SelectSingleNode("definitions") as XmlElement;
            if (xml_defs == null)
                return null;
            return xml_defs.SelectSingleNode("Definition[@name='Main']") as XmlElement;
        }

        /// <summary>
        /// Searches the schematic of each StationDefn definition for a User component inside a
        /// WireBranch wire whose defn resolves to Main. It returns the first one found in document
        /// order.
        /// </summary>
        private static XmlElement findMainComponennt(XmlElement xml_root)
        {
            var xml_defs = xml_root
                ?.SelectSingleNode("definitions") as XmlElement;
            if (xml_defs == null)
                return null;
            foreach (var n in xml_defs.SelectNodes("Definition[@classid='StationDefn']"))
            {
                var elems = findWireBranches(n as XmlNode);
                if (elems == null)
                    continue;
                foreach (var e in elems)
                {
                    var xml_elem = e as XmlElement;
                    if (xml_elem == null) continue;
                    var xml_user = xml_elem.SelectSingleNode("User") as XmlElement;
                    if (isDefn(xml_user, "Main"))
                        return xml_user;
                }
            }
            return null;
        }

        private static XmlElement findGlobalSubs(XmlElement xml_root)
        {
            return xml_root
                ?.SelectSingleNode("GlobalSubstitutions") as XmlElement;
        }

        /// <summary>
        /// The "Current" param of the GlobalSubstitutions paramlist names the active value set,
        /// which is matched against the name attribute of each ValueSet. No name or no match gives
        /// null, so the defaults are used.
        /// </summary>
        private static XmlElement findSelectedSet(XmlElement xml_gs)
        {
            if (xml_gs == null) return null;
            var xml_gs_params = Tools.SelectParamlist(xml_gs);
            if (xml_gs_params == null)
                return null;
            var set_name = Tools.GetParam(xml_gs_params, "Current");
            if (string.IsNullOrEmpty(set_name)) return null;
            var xml_set_list = xml_gs.SelectSingleNode("List[@classid=\"ValueSet\"]") as XmlElement;
            if (xml_set_list == null) return null;
            foreach (var n in xml_set_list.SelectNodes("ValueSet"))
            {
                var xml_set = n as XmlElement;
                if (xml_set != null && xml_set.GetAttribute("name") == set_name)
                    return xml_set;
            }
            return null;
        }

        /// <summary>
        /// Returns null when the node is not an element or has no schematic, which the caller
        /// treats as having no wires.
        /// </summary>
        private static XmlNodeList findWireBranches(XmlNode xml_defn_node)
        {
            var xml_defn = xml_defn_node as XmlElement;
            if (xml_defn == null)
                return null;
            var xml_sch = xml_defn.SelectSingleNode("schematic") as XmlElement;
            if (xml_sch == null)
                return null;
            return xml_sch.SelectNodes("Wire[@classid='WireBranch']");
        }

        /// <summary>
        /// A defn with a single prefix such as "lib:Main" is compared by the part after the colon,
        /// so it matches "Main". A defn with two or more colons splits into three or more tokens
        /// and is compared whole. A null component never matches.
        /// </summary>
        private static bool isDefn(XmlElement xml_cmp, string defn_name)
        {
            if (xml_cmp == null) return false;
            var defn = xml_cmp.GetAttribute("defn");
            if (defn.Contains(":"))
            {
                var tokens = defn.Split(':');
                if (tokens.Length == 2)
                    defn = tokens[1];
                else if (tokens.Length == 1)
                    defn = tokens[0];
            }
            return defn_name == defn;
        }
        #endregion

        #region Nested Types

        /// <summary>
        /// Pairs the form parameter with its paramlist property and the category that groups the
        /// parameter.
        /// </summary>
        private class GlobalSub
        {
            public string Category { get; set; }
            public XmlElement Parameter { get; set; }
            public XmlElement Property { get; set; }
        }
        /// <summary>
        /// Holds the generated form and paramlist that Convert inserts into the document.
        /// </summary>
        private class LegacyGs
        {
            public XmlElement Form { get; set; }
            public XmlElement ParamList { get; set; }
        }

        #endregion

    }
}
