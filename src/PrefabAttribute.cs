using System;

/// <summary>
/// Defines audioLibrary prefab custom class attribute.
/// </summary>
[AttributeUsage(AttributeTargets.Class, Inherited = true, AllowMultiple = false)]
public class PrefabAttribute : Attribute
{
	private string _name;

	/// <summary>
	/// Name is an empty string here, not null.
	/// </summary>
	public PrefabAttribute()
	{
		_name = string.Empty;
	}

	public PrefabAttribute(string name)
	{
		_name = name;
	}

	public string Name
	{
		get { return _name; }
	}
}
