
/// <summary>
/// Shared delegate types for callbacks that return string, int or nothing and take up to four typed
/// arguments, plus IEnumerator-returning forms that can be passed to StartCoroutine. The
/// parameterless void delegates are distinct types, so one cannot be assigned to another even
/// though their signatures match. In heroWeaponDelegate, monster is only a type parameter name, so
/// the delegate accepts any argument type.
/// </summary>
public delegate string CallbackSTRING();
public delegate string CallbackSTRING<T>(T arg1);

public delegate void Callback();
public delegate void Callback<T>(T arg1);
public delegate void Callback<T, U>(T arg1, U arg2);
public delegate void Callback<T, U, V>(T arg1, U arg2, V arg3);
public delegate void Callback<T, U, V, S>(T arg1, U arg2, V arg3, S arg4);

public delegate void monsterEvents();
public delegate void eventDelegate();
public delegate void heroMoveDelegate();
public delegate void heroWeaponDelegate<monster>(monster arg1);


public delegate System.Collections.IEnumerator CallbackDel();
public delegate int CallbackINT();
public delegate int CallbackINT<T>(T arg1);

public delegate System.Collections.IEnumerator CoCallback();
public delegate System.Collections.IEnumerator CoCallback<T>(T arg1);
public delegate System.Collections.IEnumerator CoCallback<T, U>(T arg1, U arg2);
public delegate System.Collections.IEnumerator CoCallback<T, U, V>(T arg1, U arg2, V arg3);
