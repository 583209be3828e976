// The web component's JavaScript SDK, served by the app for bravodor://universal_component/bravodor-sdk.js.
// Pages call the app through BravodorSDK (the native BravodorSDKImpl); the app calls back through BravodorCallbacks.
var BravodorSDK = window.BravodorSDKImpl;

var BravodorCallbacks = {
    leftButtonClicked: null,
    rightButtonClicked: null,
    OnLeftButtonClicked: function () { if (this.leftButtonClicked) this.leftButtonClicked(); },
    OnRightButtonClicked: function () { if (this.rightButtonClicked) this.rightButtonClicked(); }
};
