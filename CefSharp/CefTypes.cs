/*
 * Declares opaque, fixed-size value types for native interop. Each has one private field and an
 * explicit Size, so marshalling and arrays see the right byte count while managed code cannot read
 * any member. Most native structures appear twice, under a Cef name and an underscore name, with
 * equal Size and field type.
 */
using System.Runtime.InteropServices;
using CefSharp.Internals;
/// <summary>
/// Size pads the struct to 120 bytes, and the long field raises its alignment to 8 bytes.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 120)]
internal struct CefAcceleratedPaintInfo { private long storage; /* sizeof(cef_accelerated_paint_info_t) */ }
/// <summary>
/// An int field gives 4-byte alignment, so the 12 bytes that Size sets stay a multiple of it.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 12)]
internal struct CefAudioParameters { private int storage; /* sizeof(cef_audio_parameters_t) */ }
[StructLayout(LayoutKind.Sequential, Size = 24)]
internal struct CefCompositionUnderline { private int storage; /* sizeof(cef_composition_underline_t) */ }
[StructLayout(LayoutKind.Sequential, Size = 28)]
internal unsafe struct CefKeyEvent { private int storage; /* sizeof(cef_key_event_t) */ }
[StructLayout(LayoutKind.Sequential, Size = 36)]
internal struct CefPopupFeatures { private int storage; /* sizeof(cef_popup_features_t) */ }
[StructLayout(LayoutKind.Sequential, Size = 36)]
internal struct CefTouchHandleState { private int storage; /* sizeof(cef_touch_handle_state_t) */ }
[StructLayout(LayoutKind.Sequential, Size = 120)]
internal struct _cef_accelerated_paint_info_t { private long storage; /* sizeof(cef_accelerated_paint_info_t) */ }
[StructLayout(LayoutKind.Sequential, Size = 12)]
internal struct _cef_audio_parameters_t { private int storage; /* sizeof(cef_audio_parameters_t) */ }
/// <summary>
/// This one and the screen-info type have no Cef-named twin.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 48)]
internal struct _cef_box_layout_settings_t { private int storage; /* sizeof(cef_box_layout_settings_t) */ }
[StructLayout(LayoutKind.Sequential, Size = 24)]
internal struct _cef_composition_underline_t { private int storage; /* sizeof(cef_composition_underline_t) */ }
[StructLayout(LayoutKind.Sequential, Size = 28)]
internal unsafe struct _cef_key_event_t { private int storage; /* sizeof(cef_key_event_t) */ }
[StructLayout(LayoutKind.Sequential, Size = 36)]
internal struct _cef_popup_features_t { private int storage; /* sizeof(cef_popup_features_t) */ }
[StructLayout(LayoutKind.Sequential, Size = 48)]
internal struct _cef_screen_info_t { private int storage; /* sizeof(cef_screen_info_t) */ }
[StructLayout(LayoutKind.Sequential, Size = 36)]
internal struct _cef_touch_handle_state_t { private int storage; /* sizeof(cef_touch_handle_state_t) */ }
