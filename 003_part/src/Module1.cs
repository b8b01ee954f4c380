// Release thunks that the decompiled wrappers call (C++ destructors and operator delete of the native half).
// The evaluator and the listeners are managed now, so no native object is ever created and there is
// nothing to free: the pointers handed in are always null.
internal static unsafe class Module1
{
	public static void DestroyHandle(ATL.NativeHandle* handle) { }

	public static void DestroyObject(MObject* obj) { }

	public static void DestroyDataTable(MDataTable* table) { }

	public static void DestroyEvaluator(WEvaluate* evaluator) { }

	public static void delete(void* pointer, ulong size) { }
}
