/*
 * Wraps the renderer's nested marker modifier, an Android Handler that also implements
 * MessageQueue's idle handler, and exposes its isBusy, queueIdle, remove and waitUntilFree
 * methods. Managed calls forward over JNI through the class's _members table, and Java calls to a
 * managed override come back through the n_ callbacks. Because the object is also an idle handler,
 * the Android message loop can call queueIdle on it directly. That call reaches QueueIdle here
 * only when a managed subclass overrides it.
 */
using System;
using System.Collections.Generic;
using Android.Runtime;
using Java.Interop;

namespace Com.Google.Maps.Android.Clustering.View {
	public partial class DefaultClusterRenderer {
		/// <summary>
		/// Inherits the managed Handler wrapper, so Handler methods such as posting messages are
		/// available on it as well as the methods below.
		/// </summary>
		[global::Android.Runtime.RegisterAttribute ("com/google/maps/android/clustering/view/DefaultClusterRenderer$MarkerModifier", DoNotGenerateAcw=true)]
		public class MarkerModifier : global::Android.OS.Handler, global::Android.OS.MessageQueue.IIdleHandler {
			internal static readonly JniPeerMembers _members = new XAPeerMembers ("com/google/maps/android/clustering/view/DefaultClusterRenderer$MarkerModifier", typeof (MarkerModifier));

			// Metadata.xml XPath class reference: path="/api/package[@name='com.google.maps.android.clustering.view']/class[@name='DefaultClusterRenderer.MarkerModifier']"
			internal new static IntPtr class_ref {
				get {
					return _members.JniPeerType.PeerReference.Handle;
				}
			}

			public override global::Java.Interop.JniPeerMembers JniPeerMembers {
				get {
					return _members;
				}
			}

			protected override IntPtr ThresholdClass {
				get {
					return _members.JniPeerType.PeerReference.Handle;
				}
			}

			protected override global::System.Type ThresholdType {
				get {
					return _members.ManagedPeerType;
				}
			}

			// This constructor is required for framework infrastructure and should not be used in user code.
			// The constructor should accept IntPtr and JniHandleOwnership as arguments.
			protected MarkerModifier (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
			{
			}
			/// <summary>
			/// Cached delegate for isBusy, created on first request.
			/// </summary>
			static Delegate cb_isBusy;
#pragma warning disable 0169
			static Delegate GetIsBusyHandler ()
			{
				if (cb_isBusy == null)
					cb_isBusy = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, bool>) n_IsBusy);
				return cb_isBusy;
			}

			/// <summary>
			/// Returns the managed override's answer to Java as a boolean.
			/// </summary>
			static bool n_IsBusy (IntPtr jnienv, IntPtr native__this)
			{
				global::Com.Google.Maps.Android.Clustering.View.DefaultClusterRenderer.MarkerModifier __this = global::Java.Lang.Object.GetObject<global::Com.Google.Maps.Android.Clustering.View.DefaultClusterRenderer.MarkerModifier> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
				return __this.IsBusy;
			}
#pragma warning restore 0169

			/// <summary>
			/// Read-only property mapped from the Java isBusy method. The value is read from Java
			/// on every access and is not cached.
			/// </summary>
			public virtual unsafe bool IsBusy {
				// Metadata.xml XPath method reference: path="/api/package[@name='com.google.maps.android.clustering.view']/class[@name='DefaultClusterRenderer.MarkerModifier']/method[@name='isBusy' and count(parameter)=0]"
				[Register ("isBusy", "()Z", "GetIsBusyHandler")]
				get {
					try {
						 // Follows the ThresholdType dispatch rule, so base calls from an override
						 // do not loop back into it.
						 bool __ret =  _members.InstanceMethods.InvokeVirtualBooleanMethod ("isBusy.()Z", this, null);
						return __ret;
					} finally {
					}
				}
			}

			/// <summary>
			/// Cached delegate for queueIdle, created on first request.
			/// </summary>
			static Delegate cb_queueIdle;
#pragma warning disable 0169
			static Delegate GetQueueIdleHandler ()
			{
				if (cb_queueIdle == null)
					cb_queueIdle = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, bool>) n_QueueIdle);
				return cb_queueIdle;
			}

			/// <summary>
			/// Java and the message loop reach a managed QueueIdle override through this callback.
			/// </summary>
			static bool n_QueueIdle (IntPtr jnienv, IntPtr native__this)
			{
				global::Com.Google.Maps.Android.Clustering.View.DefaultClusterRenderer.MarkerModifier __this = global::Java.Lang.Object.GetObject<global::Com.Google.Maps.Android.Clustering.View.DefaultClusterRenderer.MarkerModifier> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
				return __this.QueueIdle ();
			}
#pragma warning restore 0169

			/// <summary>
			/// Cached delegate for remove(boolean, Marker), created on first request.
			/// </summary>
			static Delegate cb_remove_ZLcom_google_android_gms_maps_model_Marker_;
#pragma warning disable 0169
			static Delegate GetRemove_ZLcom_google_android_gms_maps_model_Marker_Handler ()
			{
				if (cb_remove_ZLcom_google_android_gms_maps_model_Marker_ == null)
					cb_remove_ZLcom_google_android_gms_maps_model_Marker_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, bool, IntPtr>) n_Remove_ZLcom_google_android_gms_maps_model_Marker_);
				return cb_remove_ZLcom_google_android_gms_maps_model_Marker_;
			}

			/// <summary>
			/// The boolean arrives already converted, and the marker is wrapped without ownership.
			/// Both go to the override in Java's order.
			/// </summary>
			static void n_Remove_ZLcom_google_android_gms_maps_model_Marker_ (IntPtr jnienv, IntPtr native__this, bool p0, IntPtr native_p1)
			{
				global::Com.Google.Maps.Android.Clustering.View.DefaultClusterRenderer.MarkerModifier __this = global::Java.Lang.Object.GetObject<global::Com.Google.Maps.Android.Clustering.View.DefaultClusterRenderer.MarkerModifier> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
				global::Android.Gms.Maps.Model.Marker p1 = global::Java.Lang.Object.GetObject<global::Android.Gms.Maps.Model.Marker> (native_p1, JniHandleOwnership.DoNotTransfer);
				__this.Remove (p0, p1);
			}
#pragma warning restore 0169

			/// <summary>
			/// Cached delegate for waitUntilFree, created on first request.
			/// </summary>
			static Delegate cb_waitUntilFree;
#pragma warning disable 0169
			static Delegate GetWaitUntilFreeHandler ()
			{
				if (cb_waitUntilFree == null)
					cb_waitUntilFree = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr>) n_WaitUntilFree);
				return cb_waitUntilFree;
			}

			static void n_WaitUntilFree (IntPtr jnienv, IntPtr native__this)
			{
				global::Com.Google.Maps.Android.Clustering.View.DefaultClusterRenderer.MarkerModifier __this = global::Java.Lang.Object.GetObject<global::Com.Google.Maps.Android.Clustering.View.DefaultClusterRenderer.MarkerModifier> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
				__this.WaitUntilFree ();
			}
#pragma warning restore 0169

			// Metadata.xml XPath method reference: path="/api/package[@name='com.google.maps.android.clustering.view']/class[@name='DefaultClusterRenderer.MarkerModifier']/method[@name='queueIdle' and count(parameter)=0]"
			[Register ("queueIdle", "()Z", "GetQueueIdleHandler")]
			public virtual unsafe bool QueueIdle ()
			{
				try {
					 // Android keeps an idle handler registered while queueIdle returns true and
					 // drops it after it returns false. This return value therefore decides
					 // whether the loop keeps calling this object when the queue goes idle.
					 bool __ret =  _members.InstanceMethods.InvokeVirtualBooleanMethod ("queueIdle.()Z", this, null);
					return __ret;
				} finally {
				}
			}

			// Metadata.xml XPath method reference: path="/api/package[@name='com.google.maps.android.clustering.view']/class[@name='DefaultClusterRenderer.MarkerModifier']/method[@name='remove' and count(parameter)=2 and parameter[1][@type='boolean'] and parameter[2][@type='com.google.android.gms.maps.model.Marker']]"
			[Register ("remove", "(ZLcom/google/android/gms/maps/model/Marker;)V", "GetRemove_ZLcom_google_android_gms_maps_model_Marker_Handler")]
			public virtual unsafe void Remove (bool p0, global::Android.Gms.Maps.Model.Marker p1)
			{
				try {
					JniArgumentValue* __args = stackalloc JniArgumentValue [2];
					// The boolean comes first, matching the Java signature (ZLMarker;). Only the
					// marker wrapper needs KeepAlive, because the bool is copied into the argument
					// array.
					__args [0] = new JniArgumentValue (p0);
					__args [1] = new JniArgumentValue ((p1 == null) ? IntPtr.Zero : ((global::Java.Lang.Object) p1).Handle);
					_members.InstanceMethods.InvokeVirtualVoidMethod ("remove.(ZLcom/google/android/gms/maps/model/Marker;)V", this, __args);
				} finally {
					GC.KeepAlive (p1);
				}
			}

			// Metadata.xml XPath method reference: path="/api/package[@name='com.google.maps.android.clustering.view']/class[@name='DefaultClusterRenderer.MarkerModifier']/method[@name='waitUntilFree' and count(parameter)=0]"
			[Register ("waitUntilFree", "()V", "GetWaitUntilFreeHandler")]
			public virtual unsafe void WaitUntilFree ()
			{
				// Forwards with no arguments. The managed call returns only after the Java method
				// does, so any waiting it does happens on the calling thread.
				try {
					_members.InstanceMethods.InvokeVirtualVoidMethod ("waitUntilFree.()V", this, null);
				} finally {
				}
			}

		}
	}
}
