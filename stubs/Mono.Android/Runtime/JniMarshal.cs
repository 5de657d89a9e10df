// Stand-in for Mono.Android (not on this host): the delegate types of the callbacks through which
// Java calls bound members (P = JNIEnv and object, then the arguments; after _ the result:
// V void, Z boolean, I int, J long, F float, L object reference).
using System;

public delegate void _JniMarshal_PP_V (IntPtr jnienv, IntPtr klass);
public delegate bool _JniMarshal_PP_Z (IntPtr jnienv, IntPtr klass);
public delegate int _JniMarshal_PP_I (IntPtr jnienv, IntPtr klass);
public delegate IntPtr _JniMarshal_PP_L (IntPtr jnienv, IntPtr klass);
public delegate void _JniMarshal_PPI_V (IntPtr jnienv, IntPtr klass, int p0);
public delegate int _JniMarshal_PPI_I (IntPtr jnienv, IntPtr klass, int p0);
public delegate float _JniMarshal_PPI_F (IntPtr jnienv, IntPtr klass, int p0);
public delegate IntPtr _JniMarshal_PPI_L (IntPtr jnienv, IntPtr klass, int p0);
public delegate void _JniMarshal_PPII_V (IntPtr jnienv, IntPtr klass, int p0, int p1);
public delegate int _JniMarshal_PPII_I (IntPtr jnienv, IntPtr klass, int p0, int p1);
public delegate void _JniMarshal_PPL_V (IntPtr jnienv, IntPtr klass, IntPtr p0);
public delegate int _JniMarshal_PPL_I (IntPtr jnienv, IntPtr klass, IntPtr p0);
public delegate long _JniMarshal_PPL_J (IntPtr jnienv, IntPtr klass, IntPtr p0);
public delegate IntPtr _JniMarshal_PPL_L (IntPtr jnienv, IntPtr klass, IntPtr p0);
public delegate void _JniMarshal_PPLZ_V (IntPtr jnienv, IntPtr klass, IntPtr p0, bool p1);
public delegate long _JniMarshal_PPLJ_J (IntPtr jnienv, IntPtr klass, IntPtr p0, long p1);
public delegate void _JniMarshal_PPLL_V (IntPtr jnienv, IntPtr klass, IntPtr p0, IntPtr p1);
public delegate IntPtr _JniMarshal_PPLL_L (IntPtr jnienv, IntPtr klass, IntPtr p0, IntPtr p1);
public delegate void _JniMarshal_PPLII_V (IntPtr jnienv, IntPtr klass, IntPtr p0, int p1, int p2);
public delegate IntPtr _JniMarshal_PPLII_L (IntPtr jnienv, IntPtr klass, IntPtr p0, int p1, int p2);
