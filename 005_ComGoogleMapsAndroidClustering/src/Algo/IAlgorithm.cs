/*
 * Declares the managed view of the Java interface
 * com/google/maps/android/clustering/algo/Algorithm, plus an invoker that calls any Java object
 * implementing it. When Java hands C# an Algorithm object with no managed binding of its own,
 * IAlgorithmInvoker wraps it. Its constructor checks the instance type and keeps a global
 * reference to the object's concrete class. Each member looks up its Java method ID on that class
 * on first use and caches it per instance. The static n_ callbacks and their handlers work in the
 * other direction, letting Java call into a managed IAlgorithm implementation.
 */
using System;
using System.Collections.Generic;
using Android.Runtime;
using Java.Interop;

namespace Com.Google.Maps.Android.Clustering.Algo
{
    // Metadata.xml XPath interface reference: path="/api/package[@name='com.google.maps.android.clustering.algo']/interface[@name='Algorithm']"
    [Register("com/google/maps/android/clustering/algo/Algorithm", "", "Com.Google.Maps.Android.Clustering.Algo.IAlgorithmInvoker")]
    public partial interface IAlgorithm : global::Java.Interop.IJavaPeerable
    {

        // Metadata.xml XPath method reference: path="/api/package[@name='com.google.maps.android.clustering.algo']/interface[@name='Algorithm']/method[@name='getItems' and count(parameter)=0]"
        global::System.Collections.ICollection Items {
            // The third Register argument names the handler method, its owner type and its
            // assembly. A Java call to getItems on a managed implementation is routed through
            // IAlgorithmInvoker's callback.
            [Register("getItems", "()Ljava/util/Collection;", "GetGetItemsHandler:Com.Google.Maps.Android.Clustering.Algo.IAlgorithmInvoker, GoogleMapsUtility")]
            get;
        }

        // Metadata.xml XPath method reference: path="/api/package[@name='com.google.maps.android.clustering.algo']/interface[@name='Algorithm']/method[@name='getMaxDistanceBetweenClusteredItems' and count(parameter)=0]"
        int MaxDistanceBetweenClusteredItems {
            // The getter and setter map to two separate Java methods, each with its own handler in
            // the invoker.
            [Register("getMaxDistanceBetweenClusteredItems", "()I", "GetGetMaxDistanceBetweenClusteredItemsHandler:Com.Google.Maps.Android.Clustering.Algo.IAlgorithmInvoker, GoogleMapsUtility")]
            get;
            // The setter's handler name carries the _I suffix of its int parameter, matching the
            // field and method names in the invoker.
            [Register("setMaxDistanceBetweenClusteredItems", "(I)V", "GetSetMaxDistanceBetweenClusteredItems_IHandler:Com.Google.Maps.Android.Clustering.Algo.IAlgorithmInvoker, GoogleMapsUtility")]
            set;
        }

        // Metadata.xml XPath method reference: path="/api/package[@name='com.google.maps.android.clustering.algo']/interface[@name='Algorithm']/method[@name='addItem' and count(parameter)=1 and parameter[1][@type='com.google.maps.android.clustering.ClusterItem']]"
        [Register("addItem", "(Lcom/google/maps/android/clustering/ClusterItem;)V", "GetAddItem_Lcom_google_maps_android_clustering_ClusterItem_Handler:Com.Google.Maps.Android.Clustering.Algo.IAlgorithmInvoker, GoogleMapsUtility")]
        void AddItem(global::Java.Lang.Object p0);

        // Metadata.xml XPath method reference: path="/api/package[@name='com.google.maps.android.clustering.algo']/interface[@name='Algorithm']/method[@name='addItems' and count(parameter)=1 and parameter[1][@type='java.util.Collection']]"
        [Register("addItems", "(Ljava/util/Collection;)V", "GetAddItems_Ljava_util_Collection_Handler:Com.Google.Maps.Android.Clustering.Algo.IAlgorithmInvoker, GoogleMapsUtility")]
        void AddItems(global::System.Collections.ICollection p0);

        // Metadata.xml XPath method reference: path="/api/package[@name='com.google.maps.android.clustering.algo']/interface[@name='Algorithm']/method[@name='clearItems' and count(parameter)=0]"
        [Register("clearItems", "()V", "GetClearItemsHandler:Com.Google.Maps.Android.Clustering.Algo.IAlgorithmInvoker, GoogleMapsUtility")]
        void ClearItems();

        // Metadata.xml XPath method reference: path="/api/package[@name='com.google.maps.android.clustering.algo']/interface[@name='Algorithm']/method[@name='getClusters' and count(parameter)=1 and parameter[1][@type='double']]"
        [Register("getClusters", "(D)Ljava/util/Set;", "GetGetClusters_DHandler:Com.Google.Maps.Android.Clustering.Algo.IAlgorithmInvoker, GoogleMapsUtility")]
        global::System.Collections.ICollection GetClusters(double p0);

        // Metadata.xml XPath method reference: path="/api/package[@name='com.google.maps.android.clustering.algo']/interface[@name='Algorithm']/method[@name='removeItem' and count(parameter)=1 and parameter[1][@type='com.google.maps.android.clustering.ClusterItem']]"
        [Register("removeItem", "(Lcom/google/maps/android/clustering/ClusterItem;)V", "GetRemoveItem_Lcom_google_maps_android_clustering_ClusterItem_Handler:Com.Google.Maps.Android.Clustering.Algo.IAlgorithmInvoker, GoogleMapsUtility")]
        void RemoveItem(global::Java.Lang.Object p0);

    }

    /// <summary>
    /// DoNotGenerateAcw means no Java class is produced for the invoker; it only wraps Java objects
    /// that already exist.
    /// </summary>
    [global::Android.Runtime.Register("com/google/maps/android/clustering/algo/Algorithm", DoNotGenerateAcw = true)]
    internal class IAlgorithmInvoker : global::Java.Lang.Object, IAlgorithm
    {

        /// <summary>
        /// This member table is keyed to the interface, not to a concrete class, and java_class_ref
        /// is read from it.
        /// </summary>
        static readonly JniPeerMembers _members = new JniPeerMembers("com/google/maps/android/clustering/algo/Algorithm", typeof(IAlgorithmInvoker));

        /// <summary>
        /// Global reference to the wrapped object's own class. It is set in the constructor and
        /// released in Dispose, and every method ID is looked up on it.
        /// </summary>
        IntPtr class_ref;

        /// <summary>
        /// Class of the Algorithm interface itself. In this class it is used only by Validate for
        /// the instance check.
        /// </summary>
        static IntPtr java_class_ref
        {
            get { return _members.JniPeerType.PeerReference.Handle; }
        }

        public override global::Java.Interop.JniPeerMembers JniPeerMembers
        {
            get { return _members; }
        }

        /// <summary>
        /// Reports the concrete class of the wrapped object, not the interface.
        /// </summary>
        protected override IntPtr ThresholdClass
        {
            get { return class_ref; }
        }

        protected override global::System.Type ThresholdType
        {
            get { return _members.ManagedPeerType; }
        }

        /// <summary>
        /// Delegates to Java.Lang.Object.GetObject, which finds or creates the managed object for
        /// the handle; transfer decides who owns the reference.
        /// </summary>
        public static IAlgorithm GetObject(IntPtr handle, JniHandleOwnership transfer)
        {
            return global::Java.Lang.Object.GetObject<IAlgorithm>(handle, transfer);
        }

        /// <summary>
        /// Runs before the base constructor takes the handle. A Java object that does not implement
        /// Algorithm is rejected with an InvalidCastException naming its actual class, and no
        /// wrapper is built around it.
        /// </summary>
        static IntPtr Validate(IntPtr handle)
        {
            if (!JNIEnv.IsInstanceOf(handle, java_class_ref))
                throw new InvalidCastException(string.Format("Unable to convert instance of type '{0}' to type '{1}'.",
                        JNIEnv.GetClassNameFromInstance(handle), "com.google.maps.android.clustering.algo.Algorithm"));
            return handle;
        }

        /// <summary>
        /// The class reference is deleted and zeroed before the base disposes the object handle.
        /// Zeroing makes a second Dispose skip the delete rather than release the same global
        /// reference twice.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (this.class_ref != IntPtr.Zero)
                JNIEnv.DeleteGlobalRef(this.class_ref);
            this.class_ref = IntPtr.Zero;
            base.Dispose(disposing);
        }

        /// <summary>
        /// Handle is usable in this body because the base constructor has already run with the
        /// validated handle.
        /// </summary>
        public IAlgorithmInvoker(IntPtr handle, JniHandleOwnership transfer) : base(Validate(handle), transfer)
        {
            // GetObjectClass returns a local reference. It is promoted to a global one so it
            // outlives this constructor, and then the local one is deleted.
            IntPtr local_ref = JNIEnv.GetObjectClass(Handle);
            this.class_ref = JNIEnv.NewGlobalRef(local_ref);
            JNIEnv.DeleteLocalRef(local_ref);
        }

        static Delegate cb_getItems;
        static Delegate GetGetItemsHandler()
        {
            if (cb_getItems == null)
                cb_getItems = JNINativeWrapper.CreateDelegate((Func<IntPtr, IntPtr, IntPtr>)n_GetItems);
            return cb_getItems;
        }

        /// <summary>
        /// Java-to-managed path: finds the managed IAlgorithm for the Java this reference and
        /// returns its Items as a new local collection reference.
        /// </summary>
        static IntPtr n_GetItems(IntPtr jnienv, IntPtr native__this)
        {
            global::Com.Google.Maps.Android.Clustering.Algo.IAlgorithm __this = global::Java.Lang.Object.GetObject<global::Com.Google.Maps.Android.Clustering.Algo.IAlgorithm>(jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            return global::Android.Runtime.JavaCollection.ToLocalJniHandle(__this.Items);
        }

        /// <summary>
        /// Method ID cache for getItems, where IntPtr.Zero means not yet looked up. Each id_ field
        /// below works the same way and belongs to this instance, so every invoker resolves its own
        /// IDs once, on first call.
        /// </summary>
        IntPtr id_getItems;
        public unsafe global::System.Collections.ICollection Items
        {
            get
            {
                // Resolved against class_ref, the concrete class, so the lookup finds the wrapped
                // object's own implementation.
                if (id_getItems == IntPtr.Zero)
                    id_getItems = JNIEnv.GetMethodID(class_ref, "getItems", "()Ljava/util/Collection;");
                // The wrapper takes over the local reference that CallObjectMethod returns, so no
                // separate delete is needed here.
                return global::Android.Runtime.JavaCollection.FromJniHandle(JNIEnv.CallObjectMethod(((global::Java.Lang.Object)this).Handle, id_getItems), JniHandleOwnership.TransferLocalRef);
            }
        }

        static Delegate cb_getMaxDistanceBetweenClusteredItems;
        static Delegate GetGetMaxDistanceBetweenClusteredItemsHandler()
        {
            if (cb_getMaxDistanceBetweenClusteredItems == null)
                cb_getMaxDistanceBetweenClusteredItems = JNINativeWrapper.CreateDelegate((Func<IntPtr, IntPtr, int>)n_GetMaxDistanceBetweenClusteredItems);
            return cb_getMaxDistanceBetweenClusteredItems;
        }

        /// <summary>
        /// Returns the managed implementation's value to the Java caller.
        /// </summary>
        static int n_GetMaxDistanceBetweenClusteredItems(IntPtr jnienv, IntPtr native__this)
        {
            global::Com.Google.Maps.Android.Clustering.Algo.IAlgorithm __this = global::Java.Lang.Object.GetObject<global::Com.Google.Maps.Android.Clustering.Algo.IAlgorithm>(jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            return __this.MaxDistanceBetweenClusteredItems;
        }

        static Delegate cb_setMaxDistanceBetweenClusteredItems_I;
        static Delegate GetSetMaxDistanceBetweenClusteredItems_IHandler()
        {
            if (cb_setMaxDistanceBetweenClusteredItems_I == null)
                cb_setMaxDistanceBetweenClusteredItems_I = JNINativeWrapper.CreateDelegate((Action<IntPtr, IntPtr, int>)n_SetMaxDistanceBetweenClusteredItems_I);
            return cb_setMaxDistanceBetweenClusteredItems_I;
        }

        /// <summary>
        /// Passes the Java setter argument on to the managed implementation's setter.
        /// </summary>
        static void n_SetMaxDistanceBetweenClusteredItems_I(IntPtr jnienv, IntPtr native__this, int p0)
        {
            global::Com.Google.Maps.Android.Clustering.Algo.IAlgorithm __this = global::Java.Lang.Object.GetObject<global::Com.Google.Maps.Android.Clustering.Algo.IAlgorithm>(jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            __this.MaxDistanceBetweenClusteredItems = p0;
        }

        /// <summary>
        /// The getter and setter need separate cached IDs because they are different Java methods
        /// with different signatures.
        /// </summary>
        IntPtr id_getMaxDistanceBetweenClusteredItems;
        IntPtr id_setMaxDistanceBetweenClusteredItems_I;
        public unsafe int MaxDistanceBetweenClusteredItems
        {
            get
            {
                if (id_getMaxDistanceBetweenClusteredItems == IntPtr.Zero)
                    id_getMaxDistanceBetweenClusteredItems = JNIEnv.GetMethodID(class_ref, "getMaxDistanceBetweenClusteredItems", "()I");
                return JNIEnv.CallIntMethod(((global::Java.Lang.Object)this).Handle, id_getMaxDistanceBetweenClusteredItems);
            }
            set
            {
                // The setter resolves its ID only when first assigned, independently of the
                // getter.
                if (id_setMaxDistanceBetweenClusteredItems_I == IntPtr.Zero)
                    id_setMaxDistanceBetweenClusteredItems_I = JNIEnv.GetMethodID(class_ref, "setMaxDistanceBetweenClusteredItems", "(I)V");
                // JValue is the argument form JNIEnv.CallVoidMethod takes; one stack slot carries
                // the int.
                JValue* __args = stackalloc JValue[1];
                __args [0] = new JValue (value);
                JNIEnv.CallVoidMethod(((global::Java.Lang.Object)this).Handle, id_setMaxDistanceBetweenClusteredItems_I, __args);
            }
        }

        static Delegate cb_addItem_Lcom_google_maps_android_clustering_ClusterItem_;
        static Delegate GetAddItem_Lcom_google_maps_android_clustering_ClusterItem_Handler()
        {
            if (cb_addItem_Lcom_google_maps_android_clustering_ClusterItem_ == null)
                cb_addItem_Lcom_google_maps_android_clustering_ClusterItem_ = JNINativeWrapper.CreateDelegate((Action<IntPtr, IntPtr, IntPtr>)n_AddItem_Lcom_google_maps_android_clustering_ClusterItem_);
            return cb_addItem_Lcom_google_maps_android_clustering_ClusterItem_;
        }

        static void n_AddItem_Lcom_google_maps_android_clustering_ClusterItem_(IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
        {
            global::Com.Google.Maps.Android.Clustering.Algo.IAlgorithm __this = global::Java.Lang.Object.GetObject<global::Com.Google.Maps.Android.Clustering.Algo.IAlgorithm>(jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            // The item is wrapped without taking over the Java caller's reference.
            global::Java.Lang.Object p0 = global::Java.Lang.Object.GetObject<global::Java.Lang.Object>(native_p0, JniHandleOwnership.DoNotTransfer);
            __this.AddItem(p0);
        }

        IntPtr id_addItem_Lcom_google_maps_android_clustering_ClusterItem_;
        public unsafe void AddItem(global::Java.Lang.Object p0)
        {
            if (id_addItem_Lcom_google_maps_android_clustering_ClusterItem_ == IntPtr.Zero)
                id_addItem_Lcom_google_maps_android_clustering_ClusterItem_ = JNIEnv.GetMethodID(class_ref, "addItem", "(Lcom/google/maps/android/clustering/ClusterItem;)V");
            // A local reference is made for the call and deleted once the call returns.
            IntPtr native_p0 = JNIEnv.ToLocalJniHandle(p0);
            JValue* __args = stackalloc JValue[1];
            __args [0] = new JValue (native_p0);
            JNIEnv.CallVoidMethod(((global::Java.Lang.Object)this).Handle, id_addItem_Lcom_google_maps_android_clustering_ClusterItem_, __args);
            JNIEnv.DeleteLocalRef(native_p0);
        }

        static Delegate cb_addItems_Ljava_util_Collection_;
        static Delegate GetAddItems_Ljava_util_Collection_Handler()
        {
            if (cb_addItems_Ljava_util_Collection_ == null)
                cb_addItems_Ljava_util_Collection_ = JNINativeWrapper.CreateDelegate((Action<IntPtr, IntPtr, IntPtr>)n_AddItems_Ljava_util_Collection_);
            return cb_addItems_Ljava_util_Collection_;
        }

        static void n_AddItems_Ljava_util_Collection_(IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
        {
            global::Com.Google.Maps.Android.Clustering.Algo.IAlgorithm __this = global::Java.Lang.Object.GetObject<global::Com.Google.Maps.Android.Clustering.Algo.IAlgorithm>(jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            // The collection is wrapped without taking ownership, so the Java caller's reference
            // stays valid.
            global::System.Collections.ICollection p0 = global::Android.Runtime.JavaCollection.FromJniHandle(native_p0, JniHandleOwnership.DoNotTransfer);
            __this.AddItems(p0);
        }

        IntPtr id_addItems_Ljava_util_Collection_;
        public unsafe void AddItems(global::System.Collections.ICollection p0)
        {
            if (id_addItems_Ljava_util_Collection_ == IntPtr.Zero)
                id_addItems_Ljava_util_Collection_ = JNIEnv.GetMethodID(class_ref, "addItems", "(Ljava/util/Collection;)V");
            // Converts the managed collection to a Java collection handle for the call. Its local
            // reference is deleted right after the call.
            IntPtr native_p0 = global::Android.Runtime.JavaCollection.ToLocalJniHandle(p0);
            JValue* __args = stackalloc JValue[1];
            __args [0] = new JValue (native_p0);
            JNIEnv.CallVoidMethod(((global::Java.Lang.Object)this).Handle, id_addItems_Ljava_util_Collection_, __args);
            JNIEnv.DeleteLocalRef(native_p0);
        }

        static Delegate cb_clearItems;
        static Delegate GetClearItemsHandler()
        {
            if (cb_clearItems == null)
                cb_clearItems = JNINativeWrapper.CreateDelegate((Action<IntPtr, IntPtr>)n_ClearItems);
            return cb_clearItems;
        }

        /// <summary>
        /// Forwards a Java clearItems call to the managed implementation.
        /// </summary>
        static void n_ClearItems(IntPtr jnienv, IntPtr native__this)
        {
            global::Com.Google.Maps.Android.Clustering.Algo.IAlgorithm __this = global::Java.Lang.Object.GetObject<global::Com.Google.Maps.Android.Clustering.Algo.IAlgorithm>(jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            __this.ClearItems();
        }

        IntPtr id_clearItems;
        public void ClearItems()
        {
            if (id_clearItems == IntPtr.Zero)
                id_clearItems = JNIEnv.GetMethodID(class_ref, "clearItems", "()V");
            // No arguments, so the CallVoidMethod form without an argument buffer is used.
            JNIEnv.CallVoidMethod(((global::Java.Lang.Object)this).Handle, id_clearItems);
        }

        static Delegate cb_getClusters_D;
        static Delegate GetGetClusters_DHandler()
        {
            if (cb_getClusters_D == null)
                cb_getClusters_D = JNINativeWrapper.CreateDelegate((Func<IntPtr, IntPtr, double, IntPtr>)n_GetClusters_D);
            return cb_getClusters_D;
        }

        static IntPtr n_GetClusters_D(IntPtr jnienv, IntPtr native__this, double p0)
        {
            global::Com.Google.Maps.Android.Clustering.Algo.IAlgorithm __this = global::Java.Lang.Object.GetObject<global::Com.Google.Maps.Android.Clustering.Algo.IAlgorithm>(jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            // Converts the managed result to a Java Set handle, as the getClusters signature
            // requires.
            return global::Android.Runtime.JavaSet.ToLocalJniHandle(__this.GetClusters(p0));
        }

        IntPtr id_getClusters_D;
        public unsafe global::System.Collections.ICollection GetClusters(double p0)
        {
            if (id_getClusters_D == IntPtr.Zero)
                id_getClusters_D = JNIEnv.GetMethodID(class_ref, "getClusters", "(D)Ljava/util/Set;");
            JValue* __args = stackalloc JValue[1];
            __args [0] = new JValue (p0);
            // The double travels in a JValue slot. The local reference to the returned Set is
            // owned by the wrapper that JavaSet.FromJniHandle creates.
            return global::Android.Runtime.JavaSet.FromJniHandle(JNIEnv.CallObjectMethod(((global::Java.Lang.Object)this).Handle, id_getClusters_D, __args), JniHandleOwnership.TransferLocalRef);
        }

        static Delegate cb_removeItem_Lcom_google_maps_android_clustering_ClusterItem_;
        static Delegate GetRemoveItem_Lcom_google_maps_android_clustering_ClusterItem_Handler()
        {
            if (cb_removeItem_Lcom_google_maps_android_clustering_ClusterItem_ == null)
                cb_removeItem_Lcom_google_maps_android_clustering_ClusterItem_ = JNINativeWrapper.CreateDelegate((Action<IntPtr, IntPtr, IntPtr>)n_RemoveItem_Lcom_google_maps_android_clustering_ClusterItem_);
            return cb_removeItem_Lcom_google_maps_android_clustering_ClusterItem_;
        }

        static void n_RemoveItem_Lcom_google_maps_android_clustering_ClusterItem_(IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
        {
            global::Com.Google.Maps.Android.Clustering.Algo.IAlgorithm __this = global::Java.Lang.Object.GetObject<global::Com.Google.Maps.Android.Clustering.Algo.IAlgorithm>(jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            // The item is wrapped without taking ownership, just as in the AddItem callback.
            global::Java.Lang.Object p0 = global::Java.Lang.Object.GetObject<global::Java.Lang.Object>(native_p0, JniHandleOwnership.DoNotTransfer);
            __this.RemoveItem(p0);
        }

        IntPtr id_removeItem_Lcom_google_maps_android_clustering_ClusterItem_;
        public unsafe void RemoveItem(global::Java.Lang.Object p0)
        {
            if (id_removeItem_Lcom_google_maps_android_clustering_ClusterItem_ == IntPtr.Zero)
                id_removeItem_Lcom_google_maps_android_clustering_ClusterItem_ = JNIEnv.GetMethodID(class_ref, "removeItem", "(Lcom/google/maps/android/clustering/ClusterItem;)V");
            // Uses the same reference handling as AddItem: a local reference is created for the
            // argument and deleted after the Java call.
            IntPtr native_p0 = JNIEnv.ToLocalJniHandle(p0);
            JValue* __args = stackalloc JValue[1];
            __args [0] = new JValue (native_p0);
            JNIEnv.CallVoidMethod(((global::Java.Lang.Object)this).Handle, id_removeItem_Lcom_google_maps_android_clustering_ClusterItem_, __args);
            JNIEnv.DeleteLocalRef(native_p0);
        }

    }

}
