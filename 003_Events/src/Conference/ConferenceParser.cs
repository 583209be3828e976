/*
 * Builds conference settings from an XML document. Scalar settings come from attributes on the
 * root element and the ConferenceTitle child. AdvancedSettings becomes name/value lists, and
 * UIComponents and Services children become components created through ComponentFactory by element
 * name. UI nodes are activated recursively: their attributes are copied into properties by
 * XmlElement name, and groups receive their child components. ParseId reads only the root id,
 * using the same parsing rules as Parse.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Xml;
using System.Xml.Linq;
using System.Xml.Serialization;
using Cirrious.CrossCore;
using Cirrious.CrossCore.UI;

using Events.Components;
using Events.Components.Impl;
using Events.Logging;
using Events.Services;
using Events.Utils;
using Events.Utils.Reflection;

namespace Events.Conference
{
    internal sealed class ConferenceParser
    {        
        private readonly ILogger _logger;        
       

        public ConferenceParser()
        {
            _logger = LoggerFactory.Create<ConferenceParser>();
        }

        public IConferenceSettings Parse(string xmlData)
        {
            _logger.Debug(xmlData);
            int id;
            XElement rootNode;
            try
            {
                rootNode = XElement.Parse(xmlData);
            }
            catch (XmlException)
            {
                // Malformed XML is reported as ArgumentException so callers handle a single
                // exception type for bad input.
                throw new ArgumentException("Invalid xmlData provided");
            }
            // The parsed id is only validated; Parse does not store it in the settings.
            if (!int.TryParse(rootNode.Attribute("id").Value, out id))
            {
                throw new ArgumentException("id not uint!");
            }

            SimpleConferenceSettings settings = new SimpleConferenceSettings();

            ComponentFactory componentFactory = new ComponentFactory();
            XElement uiElementsNode = rootNode.Element("UIComponents");
            XElement servicesNode = rootNode.Element("Services");

            var timeOffsetAttribute = rootNode.Attribute("timeOffset");
            if (timeOffsetAttribute != null)
            {
                // Unlike the boolean-like attributes below, a non-integer value here makes
                // Int32.Parse throw and ends the whole parse.
                settings.LocalTimeOffset = Int32.Parse(timeOffsetAttribute.Value);
            }

            var bravodorLogoEnabledAttribute = rootNode.Attribute("bravodorLogoEnabled");
            bool bravodorLogoEnabled;
            // Defaults to true: a missing attribute or unparseable text yields true, and only a
            // value that parses to false, such as "false" or "False", turns the logo off.
            settings.BravodorLogoEnabled = (bravodorLogoEnabledAttribute == null || !Boolean.TryParse(bravodorLogoEnabledAttribute.Value, out bravodorLogoEnabled)
                || bravodorLogoEnabled);
            
            var menuLogoUrlAttribute = rootNode.Attribute("menuLogoUrl");
            settings.MenuLogoUrl = (menuLogoUrlAttribute != null ? menuLogoUrlAttribute.Value : null);

            var menuLogoTargetAttribute = rootNode.Attribute("menuLogoTarget");
            Uri menuLogoTarget;
            // Only an absolute URI is accepted; a relative or invalid value leaves the target
            // null, the same as when the attribute is missing.
            if (menuLogoTargetAttribute != null && Uri.TryCreate(menuLogoTargetAttribute.Value, UriKind.Absolute, out menuLogoTarget))
            {
                settings.MenuLogoTarget = menuLogoTarget;
            }
            else
            {
                settings.MenuLogoTarget = null;
            }
            
            var menuColorAttribute = rootNode.Attribute("menuColor");
            MvxColor menuColor;
            // An unparseable color leaves MenuTextColor at whatever SimpleConferenceSettings
            // starts with, instead of throwing.
            if (menuColorAttribute != null && ColorUtils.TryParseColor(menuColorAttribute.Value, out menuColor))
            {
                settings.MenuTextColor = menuColor;
            }

            var invertedTracksAttribute = rootNode.Attribute("invertedTracks");
            if (invertedTracksAttribute != null)
            {
                // Boolean.Parse accepts only "true" or "false" in any letter case; anything else
                // throws, as with hideImagesOnSchedule below.
                settings.InvertedTracks = Boolean.Parse(invertedTracksAttribute.Value);
            }

            var hideImagesOnSchedule = rootNode.Attribute("hideImagesOnSchedule");

            if (hideImagesOnSchedule != null)
            {
                settings.HideImagesOnSchedule = Boolean.Parse(hideImagesOnSchedule.Value);
            }

            var conferenceColorAttribute = rootNode.Attribute("conferenceColor");
            if (conferenceColorAttribute != null)
            {
                settings.ConferenceColor = conferenceColorAttribute.Value;
            }

            XElement titleElement = rootNode.Element("ConferenceTitle");
            if (titleElement != null)
            {
                settings.Title = titleElement.Value;
            }

            //set AS
            SetAdvancedSettings(rootNode.Element("AdvancedSettings"), settings);

            //UI    
            foreach (XElement uiComponentNode in uiElementsNode.Elements())
            {
                // Unknown tags return null and are skipped. Only these top-level components pass
                // through IsValid and InitComponent here, in that order, before being added.
                IUIComponent uiComponent = ActivateUIElement(uiComponentNode);
                if (uiComponent != null && uiComponent.IsValid())
                {
                    uiComponent.InitComponent();
                    settings.AddUIComponent(uiComponent);
                }
            }

            //conference logo
            settings.Logo = new ConferenceLogoXml(rootNode);


            //service manger
            foreach (XElement serviceNode in servicesNode.Elements())
            {
                // Service nodes are looked up by element name. A node whose component is missing
                // or is not an IServiceComponent is dropped without logging.
                IServiceComponent serviceComponent = componentFactory.CreateComponent(serviceNode.Name.ToString()) as IServiceComponent;
                if (serviceComponent != null)
                {
                    settings.AddService(serviceComponent);
                }
            }
            

            return settings;
        }     

        /// <summary>
        /// Parses the whole document again just to read the root id. The rules match Parse, but the
        /// message for a non-integer id differs.
        /// </summary>
        internal int ParseId(string rawXml)
        {
            int id;
            XElement rootNode;
            try
            {
                rootNode = XElement.Parse(rawXml);
            }
            catch (XmlException)
            {
                throw new ArgumentException("Invalid xmlData provided");
            }
            if (!int.TryParse(rootNode.Attribute("id").Value, out id))
            {
                throw new ArgumentException("Invalid id format");
            }
            return id;
        }

        /// <summary>
        /// Each child of AdvancedSettings becomes one AdvancedSetting named after the element. Each
        /// grandchild becomes a ComponentSetting whose attributes form its dictionary; for example,
        /// &lt;Module&gt;&lt;Comp a="1"/&gt;&lt;/Module&gt; gives Module → Comp → {a: "1"}.
        /// </summary>
        private void SetAdvancedSettings(XElement asNode, SimpleConferenceSettings settings)
        {                                                                       
            if (asNode == null)
            {
                return;
            }
            foreach (XElement moduleNode in asNode.Elements())
            {
                var advancedSetting = new AdvancedSetting();
                advancedSetting.Name = moduleNode.Name.LocalName;
                advancedSetting.Settings = new List<ComponentSetting>();
                foreach (XElement componentNode in moduleNode.Elements())
                {
                    ComponentSetting newSetting = new ComponentSetting();                    
                    newSetting.Name = componentNode.Name.LocalName;
                    newSetting.Settings = new Dictionary<string, string>();
                    foreach (XAttribute xAttribute in componentNode.Attributes())
                    {
                        // XML forbids duplicate attribute names on one element, so Add cannot
                        // collide on key here.
                        newSetting.Settings.Add(xAttribute.Name.LocalName, xAttribute.Value);
                    }
                    advancedSetting.Settings.Add(newSetting);
                }
                settings.AddSetting(advancedSetting);
            }
        }


        /// <summary>
        /// Creates the component for one node, copies its attributes into matching properties, and
        /// recurses into children for component groups. Returns null when no component matches the
        /// tag.
        /// </summary>
        private IUIComponent ActivateUIElement(XElement uiComponentNode)
        {
            ComponentFactory factory = new ComponentFactory();

            IUIComponent uiComponent = factory.CreateComponent(uiComponentNode.Name.ToString()) as IUIComponent;

            if (uiComponent == null)
            {
                _logger.Error("uiComponent wasn't found for uiComponentNode \"" + uiComponentNode.Name + "\"");
                return null;
            }

            // Each attribute is handled on its own, so a failure on one is logged and the rest are
            // still applied.
            foreach (XAttribute attribute in uiComponentNode.Attributes())
            {
                try
                {
                    // A property matches when it has exactly one XmlElementAttribute (inherited
                    // ones included) whose ElementName equals the attribute's name.
                    var mathedProperties = uiComponent.GetType().GetProperties().Where(prop =>
                    {
                        var xmlAttributes = prop.GetCustomAttributes(typeof(XmlElementAttribute), true);
                        if (xmlAttributes.Count() != 1)
                        {
                            return false;
                        }

                        XmlElementAttribute xmlAttr = xmlAttributes.First() as XmlElementAttribute;
                        if (xmlAttr.ElementName.Equals(attribute.Name.ToString()))
                        {
                            return true;
                        }

                        return false;
                    });

                    // Attributes with no matching property, or with more than one, are ignored
                    // without logging.
                    if (mathedProperties.Count() == 1)
                    {
                        var prop = mathedProperties.First();
                        // The raw string is assigned directly, so only string properties take a
                        // value. For any other property type, SetValue throws and the catch below
                        // logs it.
                        prop.SetValue(uiComponent, attribute.Value, null);
                    }
                }
                catch (Exception e)
                {
                    _logger.Error("unknown attribute? e:{0}, attribute:{1}, uiComponent:{2}", e, attribute, uiComponent.Name);
                }
            }



            // Only IUIComponentGroup implementations take children. Child elements of other
            // components are ignored.
            if (uiComponent is IUIComponentGroup && uiComponentNode.HasElements)
            {
                foreach (XElement subNode in uiComponentNode.Elements())
                {
                    // The recursive call is not validated, so a child with an unknown tag is
                    // passed on as null.
                    IUIComponent subComponent = ActivateUIElement(subNode);
                    ((IUIComponentGroup)uiComponent).AddSubcomponent(subComponent);
                }

                // The group is registered with the resolver only after all its children have been
                // added.
                Mvx.Resolve<IComponentResolver>().RegisterComponent((IUIComponentGroup)uiComponent);
            }
            return uiComponent;          
        }
    }
}
