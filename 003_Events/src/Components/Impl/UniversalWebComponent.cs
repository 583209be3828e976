/*
 * Describes a web screen component read from XML and turns its settings into the view model type
 * and navigation bundle that the UI layer requests through IUIComponent and IComponent. The XML
 * fields stay raw strings, and the flag properties parse them each time they are read. Bundle
 * packs the URL, offline URL, name, back action and parsed flags through
 * UniversalWebViewModel.CreateViewModelParametersBundle. The explicit interface members only
 * forward to protected virtual members, so a subclass changes behavior by overriding those.
 */
using System;
using System.Reflection;
using System.Xml.Serialization;
using Events.Utils;
using Events.ViewModels;
using Cirrious.MvvmCross.ViewModels;

namespace Events.Components.Impl
{
	[Component("Universal")]
    public class UniversalWebComponent : IUIComponent, IComponent
    {
        #region xml
		[XmlElement("modelViewType")]
        public string ModelViewTypeName { get; set; }

        [XmlElement("name")]
        public string ComponentName { get; set; }

        [XmlElement("url")]
        public string ResourceUrl { get; set; }

        [XmlElement("urlOffline")]
        public string LocalUrl { get; set; }

        [XmlElement("navigationEnabled")]
        public string NavigationEnabledString { get; set; }

        [XmlElement("isBounce")]
        public string IsBounceString { get; set; }

        [XmlElement("icon")]
        public string DisplayIcon { get; set; }

        /// <summary>
        /// Defaults to true when the element is missing or is not a boolean, so null or "yes" both
        /// give true. Only a value that Boolean.TryParse reads as false, such as "false" or
        /// "False", turns navigation off.
        /// </summary>
        public bool NavigationEnabled
        {
            get
            {
                bool result;
                if (!Boolean.TryParse(NavigationEnabledString, out result))
                    result = true;
                return result;
            }
        }

        /// <summary>
        /// Has no XmlElement attribute, so it reaches the bundle with whatever value was assigned,
        /// or the enum default if nothing set it.
        /// </summary>
        public WebViewBackAction BackAction {get;set;}

        #endregion

        /// <summary>
        /// An empty or missing type name counts as valid because the screen then uses
        /// UniversalWebViewModel. A named type must resolve through Type.GetType and be
        /// UniversalWebViewModel or derive from it.
        /// </summary>
        protected virtual bool IsValid
        {
            get
            {
                if (string.IsNullOrEmpty(ModelViewTypeName))
                    return true;

                var viewModelType = Type.GetType(ModelViewTypeName);
                if (viewModelType == null)
                    return false;
                return typeof(UniversalWebViewModel).GetTypeInfo().IsAssignableFrom(viewModelType.GetTypeInfo());
            }
        }

        protected virtual Type ViewModelType 
        {
            get{
                return ModelViewTypeName != null ? Type.GetType(ModelViewTypeName) : typeof(UniversalWebViewModel);
            }
        }

        protected virtual MvxBundle Bundle
        {
            get{
                var resourceUrl = ResourceUrl;
                var localUrl = LocalUrl;
                var componentName = ComponentName;
                var backAction = BackAction;
                var isBounce = IsBounce;
                return UniversalWebViewModel.CreateViewModelParametersBundle(resourceUrl, localUrl, componentName, backAction, navigationEnabled:NavigationEnabled, isBounces: isBounce);
            }
        }

        protected virtual string SegmentImageName
        {
            get { return string.Empty; }
        }

        /// <summary>
        /// Falls back to the "web" icon when the XML has no icon element.
        /// </summary>
        protected virtual string Icon {
            get { return DisplayIcon ?? "web"; }
        }

        protected virtual void InitComponent()
        {

        }

        protected virtual string Name
        {
            get { return ComponentName; }
        }

        #region additional properties

        /// <summary>
        /// Parsed the same way as NavigationEnabled: anything that is not a recognizable boolean
        /// counts as true.
        /// </summary>
        protected virtual bool IsBounce
        {
            get
            {
                bool result;
                if (!Boolean.TryParse(IsBounceString, out result))
                    result = true;
                return result;
            }
        }

        #endregion additional properties

        #region IComponentDescription
        Type IUIComponent.ViewModelType
        {
            get { return ViewModelType; }
        }

        MvxBundle IUIComponent.Bundle
        {
            get { return Bundle; }
        }

        string IUIComponent.SegmentImageName
        {
            get { return SegmentImageName; }
        }

        bool IUIComponent.IsValid()
        {
            return IsValid;
        }

        string IComponent.Name
        {
            get { return Name; }
        }

        void IComponent.InitComponent()
        {
            InitComponent();
        }

        string IUIComponent.Icon
        {
            get { return Icon; }
        }


        #endregion IComponentDescription
    }

}
