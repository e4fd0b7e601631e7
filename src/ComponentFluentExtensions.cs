/*
 * Fluent helpers that add game components to a GameObject and return the object so setup calls can
 * chain. The created component itself is not returned.
 */
using System;
using System.Linq;
using UnityEngine;


public static class ComponentFluentExtensions
{
	public static bool CheckComponents(this GameObject go, params Type[] components)
	{
		// An empty type list yields true, since All holds over no elements.
		return components.All(component => go.GetComponent(component) != null);
	}

	public static GameObject Create(this GameObject go, Vector3 position, float degreeRotation = 0)
	{
		go.transform.position = position;
		// Rotates about z relative to the current rotation rather than setting it.
		go.transform.Rotate(Vector3.forward * degreeRotation);
		return go;
	}

	public static GameObject AddMovementComponent(this GameObject go, float maxSpeed)
	{
		MovementComponent.Create(go, maxSpeed);
		return go;
	}

	/// <summary>
	/// Movement and character renderer must be added before this call, or CharacterComponent.Create
	/// rejects the object.
	/// </summary>
	public static GameObject AddCharacterComponent(this GameObject go)
	{
		CharacterComponent.Create(go);
		return go;
	}

	public static GameObject AddPlayerComponent(this GameObject go, Camera camera)
	{
		PlayerComponent.Create(go, camera);
		return go;
	}
	
    public static GameObject AddSimpleRendererComponent(this GameObject go, Sprite sprite)
    {
        SimpleRenderComponent.Create<SimpleRenderComponent>(go, sprite);
        return go;
    }
    
	public static GameObject AddCharacterRendererComponent(this GameObject go, Sprite sprite)
    {
    	CharacterRenderComponent.Create(go, sprite);
    	return go;
    }
}
