using System;
using Android.Runtime;
using Java.Interop;

namespace Com.Google.Maps.Android.Clustering.View {
	public partial class DefaultClusterRenderer {
		/// <summary>
		/// Only the wrapping constructor is bound, so instances of this type come from Java and are
		/// never created from managed code.
		/// </summary>
		[global::Android.Runtime.RegisterAttribute ("com/google/maps/android/clustering/view/DefaultClusterRenderer$CreateMarkerTask", DoNotGenerateAcw=true)]
		public class CreateMarkerTask : global::Java.Lang.Object {
			internal static readonly JniPeerMembers _members = new XAPeerMembers ("com/google/maps/android/clustering/view/DefaultClusterRenderer$CreateMarkerTask", typeof (CreateMarkerTask));

			// Metadata.xml XPath class reference: path="/api/package[@name='com.google.maps.android.clustering.view']/class[@name='DefaultClusterRenderer.CreateMarkerTask']"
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
			protected CreateMarkerTask (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
			{
			}
		}
	}
}
