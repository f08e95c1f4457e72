/*
 * Declares a callback type that takes a Texture2D and an untyped parameter.
 */
using UnityEngine;

public delegate void loadURLCallback(Texture2D _texture, object _param);
