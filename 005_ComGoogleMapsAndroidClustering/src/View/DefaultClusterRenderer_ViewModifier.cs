using System;
using Android.Runtime;
using Java.Interop;

namespace Com.Google.Maps.Android.Clustering.View {
	public partial class DefaultClusterRenderer {
		/// <summary>
		/// This wraps an inner Java Handler and exposes no Java members. It exists so that Java
		/// instances of this type can be wrapped with the right managed type.
		/// </summary>
		[global::Android.Runtime.RegisterAttribute ("com/google/maps/android/clustering/view/DefaultClusterRenderer$ViewModifier", DoNotGenerateAcw=true)]
		public class ViewModifier : global::Android.OS.Handler {
			/// <summary>
			/// The member table is needed even without methods, because the runtime uses it to
			/// resolve the peer type and dispatch inherited Handler calls.
			/// </summary>
			internal static readonly JniPeerMembers _members = new XAPeerMembers ("com/google/maps/android/clustering/view/DefaultClusterRenderer$ViewModifier", typeof (ViewModifier));

			// Metadata.xml XPath class reference: path="/api/package[@name='com.google.maps.android.clustering.view']/class[@name='DefaultClusterRenderer.ViewModifier']"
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
			protected ViewModifier (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
			{
			}
		}
	}
}
