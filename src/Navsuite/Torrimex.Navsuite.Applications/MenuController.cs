/*
 * Turns the XML menu definitions, read once when an instance is constructed, into SoftKeyMenu
 * objects. Both GetMenu overloads pass the enum's name to BuildMenu as the definition id.
 * BuildMenu walks the definition's panels and buttons in document order and hands each button's
 * handler positions to Bind or BindSlider. Handlers are taken from the caller's list while the
 * menu is built, so that list must be in the order the XML positions expect.
 */
using System;
using System.Collections;
using System.IO;
using System.Xml;
using Torrimex.Navsuite.Common;
using Torrimex.Navsuite.Common.UI;
using Torrimex.Navsuite.UI;
using Torrimex.Toolkit.LanguageTranslation;

namespace Torrimex.Navsuite.Applications
{
    /// <summary>
    /// Builds soft-key menus from the menu definitions in Data/Menus.xml. A definition names the menu's
    /// panels and buttons; each button names the delegate it is bound to by its position in the list
    /// the caller passes.
    /// </summary>
    public class MenuController
    {
        private readonly XmlDocument _definitions = new XmlDocument();

        public MenuController()
        {
            // Load throws when the file is missing or not well-formed, so no MenuController can be
            // built without a readable Menus.xml.
            _definitions.Load(Path.Combine(AppSettingsHelper.ShippedDataFolder, "Menus.xml"));
        }

        /// <summary>
        /// Builds an application menu.
        /// </summary>
        public SoftKeyMenu GetMenu(ApplicationMenu menu, ArrayList delegates)
        {
            // The enum's name serves as both the definition id and the menu's Name.
            return BuildMenu(menu.ToString(), delegates, menu.ToString());
        }

        /// <summary>
        /// Builds the menu of a dialog.
        /// </summary>
        public SoftKeyMenu GetMenu(ApplicationDialogMenu menu, ArrayList delegates, string dialogKey)
        {
            // The menu is named by the dialog key rather than by the enum, so one definition can
            // back menus with different names.
            return BuildMenu(menu.ToString(), delegates, dialogKey);
        }

        private SoftKeyMenu BuildMenu(string menuId, ArrayList delegates, string name)
        {
            // Only the first Menu element with a matching id is used.
            XmlElement definition = (XmlElement)_definitions.SelectSingleNode("/Menus/Menu[@id='" + menuId + "']");
            if (definition == null)
            {
                throw new ArgumentException("No menu definition " + menuId);
            }
            SoftKeyMenu softKeyMenu = new SoftKeyMenu();
            softKeyMenu.Name = name;
            foreach (XmlElement panel in definition.SelectNodes("Panel"))
            {
                string panelName = panel.GetAttribute("name");
                // The panel is added before its buttons, which are attached to it by its name.
                softKeyMenu.AddPanel(panelName);
                foreach (XmlElement buttonDefinition in panel.SelectNodes("Button"))
                {
                    MultiButton button = new MultiButton(LT.Get(buttonDefinition.GetAttribute("text")));
                    button.Name = buttonDefinition.GetAttribute("name");
                    if (buttonDefinition.HasAttribute("domain"))
                    {
                        button.DomainData = buttonDefinition.GetAttribute("domain");
                    }
                    if (buttonDefinition.HasAttribute("delegate"))
                    {
                        // int.Parse throws on a non-number, the ArrayList indexer throws on a
                        // position outside the list, and the cast throws if the entry is not a
                        // delegate. A null entry is passed on, and Bind then adds nothing.
                        Bind(button, (Delegate)delegates[int.Parse(buttonDefinition.GetAttribute("delegate"))]);
                    }
                    XmlNodeList children = buttonDefinition.SelectNodes("Child");
                    // The index follows child order. When several children carry "selected", the
                    // last one wins: marking children 0 and 2 leaves index 2.
                    for (int i = 0; i < children.Count; i++)
                    {
                        button.AddChild(((XmlElement)children[i]).GetAttribute("domain"));
                        if (((XmlElement)children[i]).HasAttribute("selected"))
                        {
                            button.CurrentSelectedChildIndex = i;
                        }
                    }
                    if (buttonDefinition.HasAttribute("slider"))
                    {
                        BindSlider(button, buttonDefinition, delegates);
                    }
                    softKeyMenu.AddButton(panelName, button);
                }
            }
            return softKeyMenu;
        }

        /// <summary>
        /// Makes a button a slider over the range of its "slider" attribute ("minimum,maximum"); the
        /// attributes sliderClicked, valueChanged, sliderCancelled and sliderAutoClosed give the positions
        /// of the delegates of its slider's events.
        /// </summary>
        private static void BindSlider(MultiButton button, XmlElement definition, ArrayList delegates)
        {
            string[] range = definition.GetAttribute("slider").Split(',');
            // Invariant culture makes "0.5,10" give 0.5 to 10 whatever the system culture. An
            // attribute without a comma fails on range[1].
            button.SetSliderRange(float.Parse(range[0], System.Globalization.CultureInfo.InvariantCulture),
                float.Parse(range[1], System.Globalization.CultureInfo.InvariantCulture));
            // Each handler is fetched once, here. An absent attribute gives null, and the wrappers
            // below then skip that slider event.
            Func<string, Delegate> handler = attribute => definition.HasAttribute(attribute)
                ? (Delegate)delegates[int.Parse(definition.GetAttribute(attribute))] : null;
            Delegate clicked = handler("sliderClicked");
            Delegate valueChanged = handler("valueChanged");
            Delegate cancelled = handler("sliderCancelled");
            Delegate autoClosed = handler("sliderAutoClosed");
            button.SliderClicked += (sender, e) => { if (clicked != null) clicked.DynamicInvoke(sender, e); };
            button.ValueChanged += (sender, e) => { if (valueChanged != null) valueChanged.DynamicInvoke(sender, e); };
            button.SliderCancelled += (sender, e) => { if (cancelled != null) cancelled.DynamicInvoke(sender, e); };
            button.SliderAutoClosed += (sender, e) => { if (autoClosed != null) autoClosed.DynamicInvoke(sender, e); };
        }

        private static void Bind(MultiButton button, Delegate handler)
        {
            // A handler of the event's own type is subscribed directly. Any other delegate is
            // called through DynamicInvoke with (sender, e), so its parameters must accept those
            // two arguments or the call fails when the state changes.
            if (handler is MultiChangedEventHandler)
            {
                button.StateChanged += (MultiChangedEventHandler)handler;
            }
            else if (handler != null)
            {
                button.StateChanged += (sender, e) => handler.DynamicInvoke(sender, e);
            }
        }
    }
}
