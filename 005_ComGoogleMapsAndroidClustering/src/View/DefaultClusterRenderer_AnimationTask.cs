/*
 * Wraps the renderer's nested Java animation task, an Android AnimatorListenerAdapter that also
 * implements ValueAnimator's update listener, and exposes its onAnimationUpdate, perform and
 * removeOnAnimationComplete methods. Managed calls forward over JNI through this class's own
 * _members table. Java calls reach a managed subclass override through the n_ callbacks whose
 * delegates the Get...Handler methods cache. Its only constructor adopts an existing Java
 * reference, so managed code gets instances by wrapping Java objects rather than creating new
 * ones.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace Com.Google.Maps.Android.Clustering.View {
	public partial class DefaultClusterRenderer {
		/// <summary>
		/// DoNotGenerateAcw tells the build not to create a Java wrapper class for this type,
		/// because it binds the existing Java nested class named in the attribute.
		/// </summary>
		[global::Android.Runtime.RegisterAttribute ("com/google/maps/android/clustering/view/DefaultClusterRenderer$AnimationTask", DoNotGenerateAcw=true)]
		public class AnimationTask : global::Android.Animation.AnimatorListenerAdapter, global::Android.Animation.ValueAnimator.IAnimatorUpdateListener {
			/// <summary>
			/// This nested class has its own member table, separate from the outer renderer's, so
			/// its method strings resolve against the nested Java class.
			/// </summary>
			internal static readonly JniPeerMembers _members = new XAPeerMembers ("com/google/maps/android/clustering/view/DefaultClusterRenderer$AnimationTask", typeof (AnimationTask));

			// Metadata.xml XPath class reference: path="/api/package[@name='com.google.maps.android.clustering.view']/class[@name='DefaultClusterRenderer.AnimationTask']"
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

			/// <summary>
			/// The threshold pair gives this nested class the same virtual versus non-virtual
			/// dispatch rule as the outer renderer.
			/// </summary>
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
			protected AnimationTask (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
			{
			}
			/// <summary>
			/// Cached delegate for onAnimationUpdate, created on first request.
			/// </summary>
			static Delegate cb_onAnimationUpdate_Landroid_animation_ValueAnimator_;
#pragma warning disable 0169
			static Delegate GetOnAnimationUpdate_Landroid_animation_ValueAnimator_Handler ()
			{
				if (cb_onAnimationUpdate_Landroid_animation_ValueAnimator_ == null)
					cb_onAnimationUpdate_Landroid_animation_ValueAnimator_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_OnAnimationUpdate_Landroid_animation_ValueAnimator_);
				return cb_onAnimationUpdate_Landroid_animation_ValueAnimator_;
			}

			/// <summary>
			/// Wraps the task and the Java ValueAnimator without taking ownership, then runs the
			/// managed override.
			/// </summary>
			static void n_OnAnimationUpdate_Landroid_animation_ValueAnimator_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
			{
				global::Com.Google.Maps.Android.Clustering.View.DefaultClusterRenderer.AnimationTask __this = global::Java.Lang.Object.GetObject<global::Com.Google.Maps.Android.Clustering.View.DefaultClusterRenderer.AnimationTask> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
				global::Android.Animation.ValueAnimator p0 = global::Java.Lang.Object.GetObject<global::Android.Animation.ValueAnimator> (native_p0, JniHandleOwnership.DoNotTransfer);
				__this.OnAnimationUpdate (p0);
			}
#pragma warning restore 0169

			/// <summary>
			/// Cached delegate for perform, created on first request.
			/// </summary>
			static Delegate cb_perform;
#pragma warning disable 0169
			static Delegate GetPerformHandler ()
			{
				if (cb_perform == null)
					cb_perform = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr>) n_Perform);
				return cb_perform;
			}

			/// <summary>
			/// Runs the managed Perform override when Java calls perform on a managed subclass.
			/// </summary>
			static void n_Perform (IntPtr jnienv, IntPtr native__this)
			{
				global::Com.Google.Maps.Android.Clustering.View.DefaultClusterRenderer.AnimationTask __this = global::Java.Lang.Object.GetObject<global::Com.Google.Maps.Android.Clustering.View.DefaultClusterRenderer.AnimationTask> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
				__this.Perform ();
			}
#pragma warning restore 0169

			/// <summary>
			/// Cached delegate for removeOnAnimationComplete, created on first request.
			/// </summary>
			static Delegate cb_removeOnAnimationComplete_Lcom_google_maps_android_MarkerManager_;
#pragma warning disable 0169
			static Delegate GetRemoveOnAnimationComplete_Lcom_google_maps_android_MarkerManager_Handler ()
			{
				if (cb_removeOnAnimationComplete_Lcom_google_maps_android_MarkerManager_ == null)
					cb_removeOnAnimationComplete_Lcom_google_maps_android_MarkerManager_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_RemoveOnAnimationComplete_Lcom_google_maps_android_MarkerManager_);
				return cb_removeOnAnimationComplete_Lcom_google_maps_android_MarkerManager_;
			}

			/// <summary>
			/// Wraps the Java MarkerManager without ownership and passes it to the override.
			/// </summary>
			static void n_RemoveOnAnimationComplete_Lcom_google_maps_android_MarkerManager_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
			{
				global::Com.Google.Maps.Android.Clustering.View.DefaultClusterRenderer.AnimationTask __this = global::Java.Lang.Object.GetObject<global::Com.Google.Maps.Android.Clustering.View.DefaultClusterRenderer.AnimationTask> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
				global::Com.Google.Maps.Android.MarkerManager p0 = global::Java.Lang.Object.GetObject<global::Com.Google.Maps.Android.MarkerManager> (native_p0, JniHandleOwnership.DoNotTransfer);
				__this.RemoveOnAnimationComplete (p0);
			}
#pragma warning restore 0169

			// Metadata.xml XPath method reference: path="/api/package[@name='com.google.maps.android.clustering.view']/class[@name='DefaultClusterRenderer.AnimationTask']/method[@name='onAnimationUpdate' and count(parameter)=1 and parameter[1][@type='android.animation.ValueAnimator']]"
			[Register ("onAnimationUpdate", "(Landroid/animation/ValueAnimator;)V", "GetOnAnimationUpdate_Landroid_animation_ValueAnimator_Handler")]
			public virtual unsafe void OnAnimationUpdate (global::Android.Animation.ValueAnimator p0)
			{
				// The ValueAnimator is kept alive until Java returns.
				try {
					JniArgumentValue* __args = stackalloc JniArgumentValue [1];
					__args [0] = new JniArgumentValue ((p0 == null) ? IntPtr.Zero : ((global::Java.Lang.Object) p0).Handle);
					_members.InstanceMethods.InvokeVirtualVoidMethod ("onAnimationUpdate.(Landroid/animation/ValueAnimator;)V", this, __args);
				} finally {
					GC.KeepAlive (p0);
				}
			}

			// Metadata.xml XPath method reference: path="/api/package[@name='com.google.maps.android.clustering.view']/class[@name='DefaultClusterRenderer.AnimationTask']/method[@name='perform' and count(parameter)=0]"
			[Register ("perform", "()V", "GetPerformHandler")]
			public virtual unsafe void Perform ()
			{
				// Forwards with no arguments. The empty finally has nothing to release.
				try {
					_members.InstanceMethods.InvokeVirtualVoidMethod ("perform.()V", this, null);
				} finally {
				}
			}

			// Metadata.xml XPath method reference: path="/api/package[@name='com.google.maps.android.clustering.view']/class[@name='DefaultClusterRenderer.AnimationTask']/method[@name='removeOnAnimationComplete' and count(parameter)=1 and parameter[1][@type='com.google.maps.android.MarkerManager']]"
			[Register ("removeOnAnimationComplete", "(Lcom/google/maps/android/MarkerManager;)V", "GetRemoveOnAnimationComplete_Lcom_google_maps_android_MarkerManager_Handler")]
			public virtual unsafe void RemoveOnAnimationComplete (global::Com.Google.Maps.Android.MarkerManager p0)
			{
				try {
					JniArgumentValue* __args = stackalloc JniArgumentValue [1];
					// MarkerManager is a bound class, so its Handle is read without a cast. A null
					// manager becomes a null Java reference.
					__args [0] = new JniArgumentValue ((p0 == null) ? IntPtr.Zero : p0.Handle);
					_members.InstanceMethods.InvokeVirtualVoidMethod ("removeOnAnimationComplete.(Lcom/google/maps/android/MarkerManager;)V", this, __args);
				} finally {
					GC.KeepAlive (p0);
				}
			}

		}
	}
}
