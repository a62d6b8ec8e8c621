using BrataRen.DataBinding.Core;
using UnityEngine;

/// <summary>
/// Binds a component on this object to the node at path in the data-binding Context named
/// contextName: OnValueChanged gets the node's value now and after every change. The nodes
/// leading to a nested path are made here, so a value set at "a.b.c" reaches the binding even
/// when nothing made "a" or "a.b" before. A string bound to an asset type is loaded through
/// LoadResource.
/// </summary>
public abstract class ComponentBinding<TComponent, TValue> : MonoBehaviour where TComponent : Component
{
	public string contextName = "ui";
	public string path;

	protected TComponent component;

	private BindingObject binding;

	protected abstract void OnValueChanged(TValue value);

	protected virtual TValue LoadResource(string path)
	{
		return (TValue)(object)Resources.Load(path, typeof(TValue));
	}

	void Awake()
	{
		component = GetComponent<TComponent>();
		Context context = ContextManager.Inst[contextName];

		string[] segments = path.Split('.');
		string prefix = segments[0];
		for (int i = 1; i < segments.Length; i++)
		{
			context.GetDataNode(prefix);
			prefix += "." + segments[i];
		}

		binding = new BindingObject();
		binding.Init(path, context);
		binding.RegisterValueChangedListener(OnBindingValueChanged);
	}

	void OnDestroy()
	{
		if (binding != null)
		{
			binding.DeregisterValueChangedListener(OnBindingValueChanged);
		}
	}

	private void OnBindingValueChanged(object value)
	{
		if (value is TValue)
		{
			OnValueChanged((TValue)value);
		}
		else if (value is string && typeof(Object).IsAssignableFrom(typeof(TValue)))
		{
			OnValueChanged(LoadResource((string)value));
		}
		else
		{
			OnValueChanged(binding.GetValue<TValue>());
		}
	}
}
