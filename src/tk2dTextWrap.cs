/*
 * Wraps a text mesh so that setting Value updates its text, through an optional custom converter
 * or else the mesh's From call.
 */
using UnityEngine;

public class tk2dTextWrap<ValType>
{
	// Use this for a class of ValType
	public tk2dTextMesh mesh;
	private ValType myValue;
	public ValType Value { 
		get 
		{
			return myValue;
		}
		set 
		{
			// An unchanged value returns early, so the mesh is not touched.
			if(Equals(value, myValue))
				return;
			
			myValue = value;

			if(customConv != null)
			{
				string textToAssign = customConv(myValue);

				// Commit runs only when the converted text differs.
				if(mesh.text != textToAssign)
				{
					mesh.text = textToAssign;
					mesh.Commit();
				}
			}
			else
			{
				mesh.From(myValue);
			}
		}
	}
	public delegate string customConverter(ValType val);
	private customConverter customConv = null;

	public tk2dTextWrap(tk2dTextMesh _mesh)
	{
		mesh = _mesh;
	}

	public tk2dTextWrap(tk2dTextMesh _mesh, ValType initVal, string formatStr = "")
	{
		mesh = _mesh;
		// Bypasses the setter's equality check, so the mesh is set even when initVal equals the
		// default value.
		setValue(initVal);
	}

	private void setValue(ValType val)
	{
		myValue = val;
		mesh.From(myValue);
	}

	public void SetCustomConverter(customConverter conv)
	{
		customConv = conv;
	}
}
