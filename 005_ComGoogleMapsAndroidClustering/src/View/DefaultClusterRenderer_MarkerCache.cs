/*
 * Wraps the renderer's nested generic marker cache, whose Java methods get a marker for an object,
 * get an object for a marker, store a pair, and remove by marker. Each managed method forwards to
 * the Java method with the same name and signature through this class's _members table. The n_
 * callbacks carry Java calls into managed overrides. The type parameter T is erased to
 * java.lang.Object, so object arguments need a temporary local reference, while markers travel by
 * their wrapper handle.
 */
using System;
using System.Collections.Generic;
using Android.Runtime;
using Java.Interop;

namespace Com.Google.Maps.Android.Clustering.View {
	public partial class DefaultClusterRenderer {
		/// <summary>
		/// Records the Java type parameter T. In the signatures below it appears as
		/// java.lang.Object, and on the managed side as Java.Lang.Object.
		/// </summary>
		[global::Android.Runtime.RegisterAttribute ("com/google/maps/android/clustering/view/DefaultClusterRenderer$MarkerCache", DoNotGenerateAcw=true)]
		[global::Java.Interop.JavaTypeParameters (new string [] {"T"})]
		public class MarkerCache : global::Java.Lang.Object {
			// Member table for the nested cache class. Its "name.signature" keys distinguish the
			// two get overloads.
			internal static readonly JniPeerMembers _members = new XAPeerMembers ("com/google/maps/android/clustering/view/DefaultClusterRenderer$MarkerCache", typeof (MarkerCache));

			// Metadata.xml XPath class reference: path="/api/package[@name='com.google.maps.android.clustering.view']/class[@name='DefaultClusterRenderer.MarkerCache']"
			internal static new IntPtr class_ref {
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
			protected MarkerCache (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
			{
			}

			// Cached delegate for get(Object), created on first request.
			static Delegate cb_get_Ljava_lang_Object_;
#pragma warning disable 0169
			static Delegate GetGet_Ljava_lang_Object_Handler ()
			{
				if (cb_get_Ljava_lang_Object_ == null)
					cb_get_Ljava_lang_Object_ = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr, IntPtr>) n_Get_Ljava_lang_Object_);
				return cb_get_Ljava_lang_Object_;
			}

			// Wraps the Java key without ownership and calls the managed Get(Java.Lang.Object)
			// override.
			static IntPtr n_Get_Ljava_lang_Object_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
			{
				global::Com.Google.Maps.Android.Clustering.View.DefaultClusterRenderer.MarkerCache __this = global::Java.Lang.Object.GetObject<global::Com.Google.Maps.Android.Clustering.View.DefaultClusterRenderer.MarkerCache> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
				global::Java.Lang.Object p0 = global::Java.Lang.Object.GetObject<global::Java.Lang.Object> (native_p0, JniHandleOwnership.DoNotTransfer);
				// The resulting marker goes back to Java as a new local reference, or zero for
				// null.
				IntPtr __ret = JNIEnv.ToLocalJniHandle (__this.Get (p0));
				return __ret;
			}
#pragma warning restore 0169

			// Looks up a marker by an erased key.
			[Register ("get", "(Ljava/lang/Object;)Lcom/google/android/gms/maps/model/Marker;", "GetGet_Ljava_lang_Object_Handler")]
			public virtual unsafe global::Android.Gms.Maps.Model.Marker Get (global::Java.Lang.Object p0)
			{
				// The key is a plain Java.Lang.Object, so it gets its own local reference, which
				// is deleted in the finally even if Java throws.
				var native_p0 = JNIEnv.ToLocalJniHandle (p0);
				try {
					JniArgumentValue* __args = stackalloc JniArgumentValue [1];
					__args [0] = new JniArgumentValue (native_p0);
					// The marker wrapper takes over the returned reference. A missing entry, if
					// the Java method returns null, comes back as null.
					var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod ("get.(Ljava/lang/Object;)Lcom/google/android/gms/maps/model/Marker;", this, __args);
					return global::Java.Lang.Object.GetObject<global::Android.Gms.Maps.Model.Marker> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
				} finally {
					JNIEnv.DeleteLocalRef (native_p0);
					GC.KeepAlive (p0);
				}
			}

			// Cached delegate for get(Marker), created on first request.
			static Delegate cb_get_Lcom_google_android_gms_maps_model_Marker_;
#pragma warning disable 0169
			static Delegate GetGet_Lcom_google_android_gms_maps_model_Marker_Handler ()
			{
				if (cb_get_Lcom_google_android_gms_maps_model_Marker_ == null)
					cb_get_Lcom_google_android_gms_maps_model_Marker_ = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr, IntPtr>) n_Get_Lcom_google_android_gms_maps_model_Marker_);
				return cb_get_Lcom_google_android_gms_maps_model_Marker_;
			}

			// Wraps the Java marker and returns the managed override's object as a new local
			// reference.
			static IntPtr n_Get_Lcom_google_android_gms_maps_model_Marker_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
			{
				global::Com.Google.Maps.Android.Clustering.View.DefaultClusterRenderer.MarkerCache __this = global::Java.Lang.Object.GetObject<global::Com.Google.Maps.Android.Clustering.View.DefaultClusterRenderer.MarkerCache> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
				global::Android.Gms.Maps.Model.Marker p0 = global::Java.Lang.Object.GetObject<global::Android.Gms.Maps.Model.Marker> (native_p0, JniHandleOwnership.DoNotTransfer);
				IntPtr __ret = JNIEnv.ToLocalJniHandle (__this.Get (p0));
				return __ret;
			}
#pragma warning restore 0169

			// Marker derives from Java.Lang.Object, so Get(m) with m typed as Marker resolves to
			// this overload and asks Java for the object stored for m. To use a marker as the key
			// of the other overload, cast it to Java.Lang.Object first.
			[Register ("get", "(Lcom/google/android/gms/maps/model/Marker;)Ljava/lang/Object;", "GetGet_Lcom_google_android_gms_maps_model_Marker_Handler")]
			public virtual unsafe global::Java.Lang.Object Get (global::Android.Gms.Maps.Model.Marker p0)
			{
				try {
					JniArgumentValue* __args = stackalloc JniArgumentValue [1];
					__args [0] = new JniArgumentValue ((p0 == null) ? IntPtr.Zero : ((global::Java.Lang.Object) p0).Handle);
					var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod ("get.(Lcom/google/android/gms/maps/model/Marker;)Ljava/lang/Object;", this, __args);
					// The result is typed Java.Lang.Object because T is erased. Callers cast it,
					// for example with JavaCast, to their own item type.
					return global::Java.Lang.Object.GetObject<global::Java.Lang.Object> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
				} finally {
					GC.KeepAlive (p0);
				}
			}

			// Cached delegate for put(Object, Marker), created on first request.
			static Delegate cb_put_Ljava_lang_Object_Lcom_google_android_gms_maps_model_Marker_;
#pragma warning disable 0169
			static Delegate GetPut_Ljava_lang_Object_Lcom_google_android_gms_maps_model_Marker_Handler ()
			{
				if (cb_put_Ljava_lang_Object_Lcom_google_android_gms_maps_model_Marker_ == null)
					cb_put_Ljava_lang_Object_Lcom_google_android_gms_maps_model_Marker_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr, IntPtr>) n_Put_Ljava_lang_Object_Lcom_google_android_gms_maps_model_Marker_);
				return cb_put_Ljava_lang_Object_Lcom_google_android_gms_maps_model_Marker_;
			}

			// Wraps both Java arguments without ownership and passes them, in the same order, to
			// the managed Put override.
			static void n_Put_Ljava_lang_Object_Lcom_google_android_gms_maps_model_Marker_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0, IntPtr native_p1)
			{
				global::Com.Google.Maps.Android.Clustering.View.DefaultClusterRenderer.MarkerCache __this = global::Java.Lang.Object.GetObject<global::Com.Google.Maps.Android.Clustering.View.DefaultClusterRenderer.MarkerCache> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
				global::Java.Lang.Object p0 = global::Java.Lang.Object.GetObject<global::Java.Lang.Object> (native_p0, JniHandleOwnership.DoNotTransfer);
				global::Android.Gms.Maps.Model.Marker p1 = global::Java.Lang.Object.GetObject<global::Android.Gms.Maps.Model.Marker> (native_p1, JniHandleOwnership.DoNotTransfer);
				__this.Put (p0, p1);
			}
#pragma warning restore 0169

			// Stores a pair: the first argument is the erased key, the second the marker.
			[Register ("put", "(Ljava/lang/Object;Lcom/google/android/gms/maps/model/Marker;)V", "GetPut_Ljava_lang_Object_Lcom_google_android_gms_maps_model_Marker_Handler")]
			public virtual unsafe void Put (global::Java.Lang.Object p0, global::Android.Gms.Maps.Model.Marker p1)
			{
				// Only the key needs a temporary local reference. The marker handle is passed
				// directly, and both wrappers are kept alive until the call returns.
				var native_p0 = JNIEnv.ToLocalJniHandle (p0);
				try {
					JniArgumentValue* __args = stackalloc JniArgumentValue [2];
					__args [0] = new JniArgumentValue (native_p0);
					__args [1] = new JniArgumentValue ((p1 == null) ? IntPtr.Zero : ((global::Java.Lang.Object) p1).Handle);
					_members.InstanceMethods.InvokeVirtualVoidMethod ("put.(Ljava/lang/Object;Lcom/google/android/gms/maps/model/Marker;)V", this, __args);
				} finally {
					JNIEnv.DeleteLocalRef (native_p0);
					GC.KeepAlive (p0);
					GC.KeepAlive (p1);
				}
			}

			// Cached delegate for remove(Marker), created on first request.
			static Delegate cb_remove_Lcom_google_android_gms_maps_model_Marker_;
#pragma warning disable 0169
			static Delegate GetRemove_Lcom_google_android_gms_maps_model_Marker_Handler ()
			{
				if (cb_remove_Lcom_google_android_gms_maps_model_Marker_ == null)
					cb_remove_Lcom_google_android_gms_maps_model_Marker_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_Remove_Lcom_google_android_gms_maps_model_Marker_);
				return cb_remove_Lcom_google_android_gms_maps_model_Marker_;
			}

			// Wraps the Java marker and calls the managed Remove override.
			static void n_Remove_Lcom_google_android_gms_maps_model_Marker_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
			{
				global::Com.Google.Maps.Android.Clustering.View.DefaultClusterRenderer.MarkerCache __this = global::Java.Lang.Object.GetObject<global::Com.Google.Maps.Android.Clustering.View.DefaultClusterRenderer.MarkerCache> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
				global::Android.Gms.Maps.Model.Marker p0 = global::Java.Lang.Object.GetObject<global::Android.Gms.Maps.Model.Marker> (native_p0, JniHandleOwnership.DoNotTransfer);
				__this.Remove (p0);
			}
#pragma warning restore 0169

			// Removal takes the marker, not the key. A null marker is passed as a null Java
			// reference.
			[Register ("remove", "(Lcom/google/android/gms/maps/model/Marker;)V", "GetRemove_Lcom_google_android_gms_maps_model_Marker_Handler")]
			public virtual unsafe void Remove (global::Android.Gms.Maps.Model.Marker p0)
			{
				try {
					JniArgumentValue* __args = stackalloc JniArgumentValue [1];
					__args [0] = new JniArgumentValue ((p0 == null) ? IntPtr.Zero : ((global::Java.Lang.Object) p0).Handle);
					_members.InstanceMethods.InvokeVirtualVoidMethod ("remove.(Lcom/google/android/gms/maps/model/Marker;)V", this, __args);
				} finally {
					GC.KeepAlive (p0);
				}
			}

		}
	}
}
