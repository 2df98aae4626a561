/*
 * Wraps the renderer's nested render task, a java.lang.Runnable whose other Java methods take a
 * Runnable, a float zoom and a map Projection. Managed callers use SetCallback, SetMapZoom and
 * SetProjection and call Run, or hand the object to anything that accepts an IRunnable. Each
 * forwards over JNI through the class's _members table, and Java calls to a managed override
 * return through the n_ callbacks. The code shown enforces no order between these calls.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace Com.Google.Maps.Android.Clustering.View {
	public partial class DefaultClusterRenderer {
		/// <summary>
		/// Implementing IRunnable lets the wrapper be passed wherever a Java Runnable is expected.
		/// Run then forwards to the Java run.
		/// </summary>
		[global::Android.Runtime.RegisterAttribute ("com/google/maps/android/clustering/view/DefaultClusterRenderer$RenderTask", DoNotGenerateAcw=true)]
		public class RenderTask : global::Java.Lang.Object, global::Java.Lang.IRunnable {
			/// <summary>
			/// Member table for the nested task class, used by all four forwarding methods below.
			/// </summary>
			internal static readonly JniPeerMembers _members = new XAPeerMembers ("com/google/maps/android/clustering/view/DefaultClusterRenderer$RenderTask", typeof (RenderTask));

			// Metadata.xml XPath class reference: path="/api/package[@name='com.google.maps.android.clustering.view']/class[@name='DefaultClusterRenderer.RenderTask']"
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
			protected RenderTask (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
			{
			}
			/// <summary>
			/// Cached delegate for run, created on first request.
			/// </summary>
			static Delegate cb_run;
#pragma warning disable 0169
			static Delegate GetRunHandler ()
			{
				if (cb_run == null)
					cb_run = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr>) n_Run);
				return cb_run;
			}

			/// <summary>
			/// Runs a managed Run override when Java calls run, for example from a thread or
			/// handler that was given this task.
			/// </summary>
			static void n_Run (IntPtr jnienv, IntPtr native__this)
			{
				global::Com.Google.Maps.Android.Clustering.View.DefaultClusterRenderer.RenderTask __this = global::Java.Lang.Object.GetObject<global::Com.Google.Maps.Android.Clustering.View.DefaultClusterRenderer.RenderTask> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
				__this.Run ();
			}
#pragma warning restore 0169

			/// <summary>
			/// Cached delegate for setCallback, created on first request.
			/// </summary>
			static Delegate cb_setCallback_Ljava_lang_Runnable_;
#pragma warning disable 0169
			static Delegate GetSetCallback_Ljava_lang_Runnable_Handler ()
			{
				if (cb_setCallback_Ljava_lang_Runnable_ == null)
					cb_setCallback_Ljava_lang_Runnable_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_SetCallback_Ljava_lang_Runnable_);
				return cb_setCallback_Ljava_lang_Runnable_;
			}

			/// <summary>
			/// Wraps the Java Runnable as an IRunnable without ownership and passes it to the
			/// override.
			/// </summary>
			static void n_SetCallback_Ljava_lang_Runnable_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
			{
				global::Com.Google.Maps.Android.Clustering.View.DefaultClusterRenderer.RenderTask __this = global::Java.Lang.Object.GetObject<global::Com.Google.Maps.Android.Clustering.View.DefaultClusterRenderer.RenderTask> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
				global::Java.Lang.IRunnable p0 = global::Java.Lang.Object.GetObject<global::Java.Lang.IRunnable> (native_p0, JniHandleOwnership.DoNotTransfer);
				__this.SetCallback (p0);
			}
#pragma warning restore 0169

			/// <summary>
			/// Cached delegate for setMapZoom, created on first request.
			/// </summary>
			static Delegate cb_setMapZoom_F;
#pragma warning disable 0169
			static Delegate GetSetMapZoom_FHandler ()
			{
				if (cb_setMapZoom_F == null)
					cb_setMapZoom_F = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, float>) n_SetMapZoom_F);
				return cb_setMapZoom_F;
			}

			/// <summary>
			/// Java's float is passed straight to the managed override.
			/// </summary>
			static void n_SetMapZoom_F (IntPtr jnienv, IntPtr native__this, float p0)
			{
				global::Com.Google.Maps.Android.Clustering.View.DefaultClusterRenderer.RenderTask __this = global::Java.Lang.Object.GetObject<global::Com.Google.Maps.Android.Clustering.View.DefaultClusterRenderer.RenderTask> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
				__this.SetMapZoom (p0);
			}
#pragma warning restore 0169

			/// <summary>
			/// Cached delegate for setProjection, created on first request.
			/// </summary>
			static Delegate cb_setProjection_Lcom_google_android_gms_maps_Projection_;
#pragma warning disable 0169
			static Delegate GetSetProjection_Lcom_google_android_gms_maps_Projection_Handler ()
			{
				if (cb_setProjection_Lcom_google_android_gms_maps_Projection_ == null)
					cb_setProjection_Lcom_google_android_gms_maps_Projection_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_SetProjection_Lcom_google_android_gms_maps_Projection_);
				return cb_setProjection_Lcom_google_android_gms_maps_Projection_;
			}

			/// <summary>
			/// Wraps the Java Projection without ownership and calls the override.
			/// </summary>
			static void n_SetProjection_Lcom_google_android_gms_maps_Projection_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
			{
				global::Com.Google.Maps.Android.Clustering.View.DefaultClusterRenderer.RenderTask __this = global::Java.Lang.Object.GetObject<global::Com.Google.Maps.Android.Clustering.View.DefaultClusterRenderer.RenderTask> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
				global::Android.Gms.Maps.Projection p0 = global::Java.Lang.Object.GetObject<global::Android.Gms.Maps.Projection> (native_p0, JniHandleOwnership.DoNotTransfer);
				__this.SetProjection (p0);
			}
#pragma warning restore 0169

			// Metadata.xml XPath method reference: path="/api/package[@name='com.google.maps.android.clustering.view']/class[@name='DefaultClusterRenderer.RenderTask']/method[@name='run' and count(parameter)=0]"
			[Register ("run", "()V", "GetRunHandler")]
			public virtual unsafe void Run ()
			{
				try {
					// Forwards with no arguments. A base call from a managed override runs the
					// Java run non-virtually.
					_members.InstanceMethods.InvokeVirtualVoidMethod ("run.()V", this, null);
				} finally {
				}
			}

			// Metadata.xml XPath method reference: path="/api/package[@name='com.google.maps.android.clustering.view']/class[@name='DefaultClusterRenderer.RenderTask']/method[@name='setCallback' and count(parameter)=1 and parameter[1][@type='java.lang.Runnable']]"
			[Register ("setCallback", "(Ljava/lang/Runnable;)V", "GetSetCallback_Ljava_lang_Runnable_Handler")]
			public virtual unsafe void SetCallback (global::Java.Lang.IRunnable p0)
			{
				try {
					JniArgumentValue* __args = stackalloc JniArgumentValue [1];
					// The callback must derive from Java.Lang.Object for the cast to succeed. A
					// null callback is passed as a null Java reference.
					__args [0] = new JniArgumentValue ((p0 == null) ? IntPtr.Zero : ((global::Java.Lang.Object) p0).Handle);
					_members.InstanceMethods.InvokeVirtualVoidMethod ("setCallback.(Ljava/lang/Runnable;)V", this, __args);
				} finally {
					GC.KeepAlive (p0);
				}
			}

			// Metadata.xml XPath method reference: path="/api/package[@name='com.google.maps.android.clustering.view']/class[@name='DefaultClusterRenderer.RenderTask']/method[@name='setMapZoom' and count(parameter)=1 and parameter[1][@type='float']]"
			[Register ("setMapZoom", "(F)V", "GetSetMapZoom_FHandler")]
			public virtual unsafe void SetMapZoom (float p0)
			{
				try {
					JniArgumentValue* __args = stackalloc JniArgumentValue [1];
					// The zoom passes as a Java float with no conversion or range check here.
					__args [0] = new JniArgumentValue (p0);
					_members.InstanceMethods.InvokeVirtualVoidMethod ("setMapZoom.(F)V", this, __args);
				} finally {
				}
			}

			// Metadata.xml XPath method reference: path="/api/package[@name='com.google.maps.android.clustering.view']/class[@name='DefaultClusterRenderer.RenderTask']/method[@name='setProjection' and count(parameter)=1 and parameter[1][@type='com.google.android.gms.maps.Projection']]"
			[Register ("setProjection", "(Lcom/google/android/gms/maps/Projection;)V", "GetSetProjection_Lcom_google_android_gms_maps_Projection_Handler")]
			public virtual unsafe void SetProjection (global::Android.Gms.Maps.Projection p0)
			{
				try {
					JniArgumentValue* __args = stackalloc JniArgumentValue [1];
					// The Projection is a bound wrapper whose handle is passed directly and kept
					// alive until Java returns.
					__args [0] = new JniArgumentValue ((p0 == null) ? IntPtr.Zero : ((global::Java.Lang.Object) p0).Handle);
					_members.InstanceMethods.InvokeVirtualVoidMethod ("setProjection.(Lcom/google/android/gms/maps/Projection;)V", this, __args);
				} finally {
					GC.KeepAlive (p0);
				}
			}

		}
	}
}
