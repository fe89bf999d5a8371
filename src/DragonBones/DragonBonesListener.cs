using DG.Tweening;
using UnityEngine;

namespace DragonBones
{
    /// <summary>
    /// - {@link DragonBones.EventDispatcher} is DragonBones event dispatcher, used to dispatch armature animation and animation frame events, etc. Refer to <a href="http://docs.egret.com/dragonbones/faqs/egret_startup"  target="_blank">event guide in EgretLaunchExample project</a> for details.
    /// - The event dispatcher interface, implemented the events dispatch model that's compatible with ActionScript 3.0, dispatches and manages events. Dragonbones's event data contains an EventObject instance which has all the information related to events, such as event type, action type, and armature to which armature belongs to, etc. For the ActionScript 3.0 event model, see the relevant ActionScript 3.0 API Reference and EventDispatcher class reference.
    /// - Refer to http://help.adobe.com/zh_CN/AS3LangRefIndex/package-detail.html?package=flash.event.
    /// </summary>
    /// <version>DragonBones 3.0</version>
    /// <language>en_US</language>
    public delegate void ListenerDelegate<T>(string type, T eventObject);
}
