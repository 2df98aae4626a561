/*
 * Exposes the Java class com/google/maps/android/clustering/algo/GridBasedAlgorithm to C# as a
 * managed peer that implements IAlgorithm. Calls run both ways. Each public member forwards to the
 * Java method named by its JNI signature string through the shared _members table. Each static n_
 * method receives a call from Java, finds the managed object for the Java this reference and
 * invokes the virtual managed member, so an override in a C# subclass is reached from Java. Each
 * Get...Handler creates its callback delegate on first request and caches it in a static field,
 * and the Register attributes name these handlers. Items, clusters and the distance setting all
 * live on the Java object, and this class keeps no copy of them.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace Com.Google.Maps.Android.Clustering.Algo {
	// Metadata.xml XPath class reference: path="/api/package[@name='com.google.maps.android.clustering.algo']/class[@name='GridBasedAlgorithm']"
	[global::Android.Runtime.Register ("com/google/maps/android/clustering/algo/GridBasedAlgorithm", DoNotGenerateAcw=true)]
	[global::Java.Interop.JavaTypeParameters (new string[]{"T extends com.google.maps.android.clustering.ClusterItem"})]
	public class GridBasedAlgorithm : global::Java.Lang.Object, global::Com.Google.Maps.Android.Clustering.Algo.IAlgorithm {
		// Binds the JNI class name to this managed type. Every constructor call, member lookup and
		// virtual call in the class goes through this one table, so the string must match the Java
		// class exactly.
		internal static readonly JniPeerMembers _members = new XAPeerMembers ("com/google/maps/android/clustering/algo/GridBasedAlgorithm", typeof (GridBasedAlgorithm));

		// Handle of the Java class, read from the shared member table on each access.
		internal static IntPtr class_ref {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		// Lets the Java.Lang.Object base and the JNI layer reach the same member table this class
		// uses.
		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		// Reports this class's Java class handle to the Java.Lang.Object base.
		protected override IntPtr ThresholdClass {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		// Reports the managed type that the member table was built for.
		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		// Wraps an existing Java object instead of creating one; transfer says whether this peer
		// takes over the given JNI reference.
		protected GridBasedAlgorithm (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
		{
		}

		// Metadata.xml XPath class reference: path="/api/package[@name='com.google.maps.android.clustering.algo']/class[@name='GridBasedAlgorithm']/constructor[@name='GridBasedAlgorithm' and count(parameter)=0]"
		[Register (".ctor", "()V", "")]
		public unsafe GridBasedAlgorithm () : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// If a Java object is already attached to this instance, construction stops here, so a
			// second Java object is not created for the same peer.
			if (Handle != IntPtr.Zero)
				return;

			try {
				JniObjectReference o;
				// GetType() is passed instead of this class, so a managed subclass gets a Java
				// object of its own registered type. This step only allocates; the Java
				// constructor runs in FinishCreateInstance.
				o = _members.InstanceMethods.StartCreateInstance ("()V", GetType (), null);
				// The peer takes over the local reference from creation before the Java
				// constructor runs, so callbacks made during construction can find this instance.
				SetHandle (o.Handle, JniHandleOwnership.TransferLocalRef);
				_members.InstanceMethods.FinishCreateInstance ("()V", this, null);
			} finally {
			}
		}

		// Cached delegate for Java calls to getItems, null until GetGetItemsHandler first runs;
		// each later cb_ field follows the same pattern.
		static Delegate cb_getItems;
		static Delegate GetGetItemsHandler ()
		{
			if (cb_getItems == null)
				cb_getItems = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_GetItems);
			return cb_getItems;
		}

		// Entry point from Java. It looks up the managed peer without taking over the caller's
		// reference, reads the virtual Items property and hands back a new local reference as the
		// Java return value.
		static IntPtr n_GetItems (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Google.Maps.Android.Clustering.Algo.GridBasedAlgorithm __this = global::Java.Lang.Object.GetObject<global::Com.Google.Maps.Android.Clustering.Algo.GridBasedAlgorithm> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return global::Android.Runtime.JavaCollection.ToLocalJniHandle (__this.Items);
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.google.maps.android.clustering.algo']/class[@name='GridBasedAlgorithm']/method[@name='getItems' and count(parameter)=0]"
		public virtual unsafe global::System.Collections.ICollection Items {
			[Register ("getItems", "()Ljava/util/Collection;", "GetGetItemsHandler")]
			get {
				try {
					// Virtual dispatch, so a Java subclass override of getItems runs.
					JniObjectReference __rm = _members.InstanceMethods.InvokeVirtualObjectMethod ("getItems.()Ljava/util/Collection;", this, null);
					// TransferLocalRef makes the collection wrapper own and release the returned
					// local reference.
					return global::Android.Runtime.JavaCollection.FromJniHandle (__rm.Handle, JniHandleOwnership.TransferLocalRef);
				} finally {
				}
			}
		}

		static Delegate cb_getMaxDistanceBetweenClusteredItems;
		static Delegate GetGetMaxDistanceBetweenClusteredItemsHandler ()
		{
			if (cb_getMaxDistanceBetweenClusteredItems == null)
				cb_getMaxDistanceBetweenClusteredItems = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, int>) n_GetMaxDistanceBetweenClusteredItems);
			return cb_getMaxDistanceBetweenClusteredItems;
		}

		// Reverse path for the int getter: the Java caller receives whatever the managed property
		// returns, including an overridden one.
		static int n_GetMaxDistanceBetweenClusteredItems (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Google.Maps.Android.Clustering.Algo.GridBasedAlgorithm __this = global::Java.Lang.Object.GetObject<global::Com.Google.Maps.Android.Clustering.Algo.GridBasedAlgorithm> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return __this.MaxDistanceBetweenClusteredItems;
		}

		static Delegate cb_setMaxDistanceBetweenClusteredItems_I;
		static Delegate GetSetMaxDistanceBetweenClusteredItems_IHandler ()
		{
			if (cb_setMaxDistanceBetweenClusteredItems_I == null)
				cb_setMaxDistanceBetweenClusteredItems_I = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, int>) n_SetMaxDistanceBetweenClusteredItems_I);
			return cb_setMaxDistanceBetweenClusteredItems_I;
		}

		// Java setter calls arrive here and go through the managed setter, so a C# override sees
		// every value that Java sets.
		static void n_SetMaxDistanceBetweenClusteredItems_I (IntPtr jnienv, IntPtr native__this, int p0)
		{
			global::Com.Google.Maps.Android.Clustering.Algo.GridBasedAlgorithm __this = global::Java.Lang.Object.GetObject<global::Com.Google.Maps.Android.Clustering.Algo.GridBasedAlgorithm> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.MaxDistanceBetweenClusteredItems = p0;
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.google.maps.android.clustering.algo']/class[@name='GridBasedAlgorithm']/method[@name='getMaxDistanceBetweenClusteredItems' and count(parameter)=0]"
		public virtual unsafe int MaxDistanceBetweenClusteredItems {
			[Register ("getMaxDistanceBetweenClusteredItems", "()I", "GetGetMaxDistanceBetweenClusteredItemsHandler")]
			get {
				try {
					int __result = _members.InstanceMethods.InvokeVirtualInt32Method ("getMaxDistanceBetweenClusteredItems.()I", this, null);
					return __result;
				} finally {
				}
			}
			[Register ("setMaxDistanceBetweenClusteredItems", "(I)V", "GetSetMaxDistanceBetweenClusteredItems_IHandler")]
			set {
				try {
					// One stack slot holds the int argument. It only needs to live for the
					// duration of this call.
					JniArgumentValue* __args = stackalloc JniArgumentValue [1];
					__args [0] = new JniArgumentValue (value);
					_members.InstanceMethods.InvokeVirtualVoidMethod ("setMaxDistanceBetweenClusteredItems.(I)V", this, __args);
				} finally {
				}
			}
		}

		static Delegate cb_addItem_Lcom_google_maps_android_clustering_ClusterItem_;
		static Delegate GetAddItem_Lcom_google_maps_android_clustering_ClusterItem_Handler ()
		{
			if (cb_addItem_Lcom_google_maps_android_clustering_ClusterItem_ == null)
				cb_addItem_Lcom_google_maps_android_clustering_ClusterItem_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_AddItem_Lcom_google_maps_android_clustering_ClusterItem_);
			return cb_addItem_Lcom_google_maps_android_clustering_ClusterItem_;
		}

		static void n_AddItem_Lcom_google_maps_android_clustering_ClusterItem_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::Com.Google.Maps.Android.Clustering.Algo.GridBasedAlgorithm __this = global::Java.Lang.Object.GetObject<global::Com.Google.Maps.Android.Clustering.Algo.GridBasedAlgorithm> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// The item is wrapped as Java.Lang.Object to match AddItem's parameter type. The
			// reference stays owned by the Java caller.
			global::Java.Lang.Object p0 = global::Java.Lang.Object.GetObject<global::Java.Lang.Object> (native_p0, JniHandleOwnership.DoNotTransfer);
			__this.AddItem (p0);
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.google.maps.android.clustering.algo']/class[@name='GridBasedAlgorithm']/method[@name='addItem' and count(parameter)=1 and parameter[1][@type='com.google.maps.android.clustering.ClusterItem']]"
		[Register ("addItem", "(Lcom/google/maps/android/clustering/ClusterItem;)V", "GetAddItem_Lcom_google_maps_android_clustering_ClusterItem_Handler")]
		public virtual unsafe void AddItem (global::Java.Lang.Object p0)
		{
			// Makes a new local reference for the argument. It is released in the finally block
			// whether or not the Java call throws, so repeated calls do not pile up local
			// references.
			IntPtr native_p0 = JNIEnv.ToLocalJniHandle (p0);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (native_p0);
				_members.InstanceMethods.InvokeVirtualVoidMethod ("addItem.(Lcom/google/maps/android/clustering/ClusterItem;)V", this, __args);
			} finally {
				JNIEnv.DeleteLocalRef (native_p0);
				// Keeps p0 reachable until the Java call has returned, so its peer is not
				// collected while Java still uses the handle.
				GC.KeepAlive (p0);
			}
		}

		static Delegate cb_addItems_Ljava_util_Collection_;
		static Delegate GetAddItems_Ljava_util_Collection_Handler ()
		{
			if (cb_addItems_Ljava_util_Collection_ == null)
				cb_addItems_Ljava_util_Collection_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_AddItems_Ljava_util_Collection_);
			return cb_addItems_Ljava_util_Collection_;
		}

		static void n_AddItems_Ljava_util_Collection_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::Com.Google.Maps.Android.Clustering.Algo.GridBasedAlgorithm __this = global::Java.Lang.Object.GetObject<global::Com.Google.Maps.Android.Clustering.Algo.GridBasedAlgorithm> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// The Java collection is wrapped without taking over its reference, so the caller's
			// reference stays valid after AddItems returns.
			global::System.Collections.ICollection p0 = global::Android.Runtime.JavaCollection.FromJniHandle (native_p0, JniHandleOwnership.DoNotTransfer);
			__this.AddItems (p0);
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.google.maps.android.clustering.algo']/class[@name='GridBasedAlgorithm']/method[@name='addItems' and count(parameter)=1 and parameter[1][@type='java.util.Collection']]"
		[Register ("addItems", "(Ljava/util/Collection;)V", "GetAddItems_Ljava_util_Collection_Handler")]
		public virtual unsafe void AddItems (global::System.Collections.ICollection p0)
		{
			// Converts the managed collection to a Java collection handle for the call. The local
			// reference is deleted and p0 kept alive in the finally block.
			IntPtr native_p0 = global::Android.Runtime.JavaCollection.ToLocalJniHandle (p0);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (native_p0);
				_members.InstanceMethods.InvokeVirtualVoidMethod ("addItems.(Ljava/util/Collection;)V", this, __args);
			} finally {
				JNIEnv.DeleteLocalRef (native_p0);
				GC.KeepAlive (p0);
			}
		}

		static Delegate cb_clearItems;
		static Delegate GetClearItemsHandler ()
		{
			if (cb_clearItems == null)
				cb_clearItems = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr>) n_ClearItems);
			return cb_clearItems;
		}

		static void n_ClearItems (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Google.Maps.Android.Clustering.Algo.GridBasedAlgorithm __this = global::Java.Lang.Object.GetObject<global::Com.Google.Maps.Android.Clustering.Algo.GridBasedAlgorithm> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// Forwards to the virtual ClearItems, so a managed override is the one that clears the
			// items.
			__this.ClearItems ();
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.google.maps.android.clustering.algo']/class[@name='GridBasedAlgorithm']/method[@name='clearItems' and count(parameter)=0]"
		[Register ("clearItems", "()V", "GetClearItemsHandler")]
		public virtual unsafe void ClearItems ()
		{
			try {
				 _members.InstanceMethods.InvokeVirtualVoidMethod ("clearItems.()V", this, null);
			} finally {
			}
		}

		static Delegate cb_getClusters_D;
		static Delegate GetGetClusters_DHandler ()
		{
			if (cb_getClusters_D == null)
				cb_getClusters_D = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, double, IntPtr>) n_GetClusters_D);
			return cb_getClusters_D;
		}

		static IntPtr n_GetClusters_D (IntPtr jnienv, IntPtr native__this, double p0)
		{
			global::Com.Google.Maps.Android.Clustering.Algo.GridBasedAlgorithm __this = global::Java.Lang.Object.GetObject<global::Com.Google.Maps.Android.Clustering.Algo.GridBasedAlgorithm> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// The managed result is converted to a Java Set handle, matching the Set return type
			// in the Java signature.
			return global::Android.Runtime.JavaSet.ToLocalJniHandle (__this.GetClusters (p0));
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.google.maps.android.clustering.algo']/class[@name='GridBasedAlgorithm']/method[@name='getClusters' and count(parameter)=1 and parameter[1][@type='double']]"
		[Register ("getClusters", "(D)Ljava/util/Set;", "GetGetClusters_DHandler")]
		public virtual unsafe global::System.Collections.ICollection GetClusters (double p0)
		{
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				// The double argument goes to getClusters unchanged.
				__args [0] = new JniArgumentValue (p0);
				JniObjectReference __rm = _members.InstanceMethods.InvokeVirtualObjectMethod ("getClusters.(D)Ljava/util/Set;", this, __args);
				// The returned Set is wrapped as a collection that owns the local reference, so
				// each call builds a new wrapper over the Java result.
				return global::Android.Runtime.JavaSet.FromJniHandle (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
			}
		}

		static Delegate cb_removeItem_Lcom_google_maps_android_clustering_ClusterItem_;
		static Delegate GetRemoveItem_Lcom_google_maps_android_clustering_ClusterItem_Handler ()
		{
			if (cb_removeItem_Lcom_google_maps_android_clustering_ClusterItem_ == null)
				cb_removeItem_Lcom_google_maps_android_clustering_ClusterItem_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_RemoveItem_Lcom_google_maps_android_clustering_ClusterItem_);
			return cb_removeItem_Lcom_google_maps_android_clustering_ClusterItem_;
		}

		static void n_RemoveItem_Lcom_google_maps_android_clustering_ClusterItem_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::Com.Google.Maps.Android.Clustering.Algo.GridBasedAlgorithm __this = global::Java.Lang.Object.GetObject<global::Com.Google.Maps.Android.Clustering.Algo.GridBasedAlgorithm> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			global::Java.Lang.Object p0 = global::Java.Lang.Object.GetObject<global::Java.Lang.Object> (native_p0, JniHandleOwnership.DoNotTransfer);
			// Follows the same path as the AddItem callback: the reference is wrapped without
			// taking ownership, then the virtual managed method is called.
			__this.RemoveItem (p0);
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.google.maps.android.clustering.algo']/class[@name='GridBasedAlgorithm']/method[@name='removeItem' and count(parameter)=1 and parameter[1][@type='com.google.maps.android.clustering.ClusterItem']]"
		[Register ("removeItem", "(Lcom/google/maps/android/clustering/ClusterItem;)V", "GetRemoveItem_Lcom_google_maps_android_clustering_ClusterItem_Handler")]
		public virtual unsafe void RemoveItem (global::Java.Lang.Object p0)
		{
			// Uses the same reference handling as AddItem: the local reference is deleted and p0
			// kept alive in the finally block.
			IntPtr native_p0 = JNIEnv.ToLocalJniHandle (p0);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (native_p0);
				_members.InstanceMethods.InvokeVirtualVoidMethod ("removeItem.(Lcom/google/maps/android/clustering/ClusterItem;)V", this, __args);
			} finally {
				JNIEnv.DeleteLocalRef (native_p0);
				GC.KeepAlive (p0);
			}
		}
	}
}
