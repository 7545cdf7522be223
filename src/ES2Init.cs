/*
 * Fills the shared type registry that maps Unity and .NET types to the ES2Type objects used to
 * write and read them, then sets ES2.initialised. A component on a scene object calls Init from
 * Awake and then destroys its own game object in Start, so it does its work once and leaves
 * nothing behind. Init is static and public, so it can also be called directly without the
 * component.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Makes Awake and Start run in the editor as well, so the registry is filled outside play mode
/// too.
/// </summary>
[ExecuteInEditMode]
public class ES2Init : MonoBehaviour {
	public void Awake(){
		Init ();
	}

	// destroys this game object once initialisation has run
	public void Start(){
		// Destroy is not allowed in edit mode, so the editor uses DestroyImmediate.
		// Application.isEditor is also true in play mode inside the editor, so that path is taken
		// there as well.
		if (Application.isEditor) {
			DestroyImmediate (gameObject);
		} else {
			Destroy (gameObject);
		}
	}

	public static void Init(){
		// A new dictionary replaces any earlier one, so each call rebuilds the registry from
		// scratch. Any type registered before Init runs is dropped, so extra registrations must
		// happen after it.
		ES2TypeManager.types = new Dictionary<Type, ES2Type> ();

		// create ES2Types for the built in types
		ES2TypeManager.types[typeof(Texture2D)] = new ES2_Texture2D ();
		ES2TypeManager.types[typeof(BoneWeight)] = new ES2_BoneWeight ();
		ES2TypeManager.types[typeof(Bounds)] = new ES2_Bounds ();
		ES2TypeManager.types[typeof(Color)] = new ES2_Color ();
		ES2TypeManager.types[typeof(Color32)] = new ES2_Color32 ();
		ES2TypeManager.types[typeof(DateTime)] = new ES2_DateTime ();
		ES2TypeManager.types[typeof(ES2AutoSaveManager)] = new ES2_ES2AutoSaveManager ();
		ES2TypeManager.types[typeof(Enum)] = new ES2_Enum ();
		ES2TypeManager.types[typeof(Gradient)] = new ES2_Gradient ();
		ES2TypeManager.types[typeof(GradientAlphaKey)] = new ES2_GradientAlphaKey ();
		ES2TypeManager.types[typeof(GradientColorKey)] = new ES2_GradientColorKey ();
		ES2TypeManager.types[typeof(Material)] = new ES2_Material ();
		ES2TypeManager.types[typeof(Matrix4x4)] = new ES2_Matrix4x4 ();
		ES2TypeManager.types[typeof(Mesh)] = new ES2_Mesh ();
		ES2TypeManager.types[typeof(Quaternion)] = new ES2_Quaternion ();
		ES2TypeManager.types[typeof(Rect)] = new ES2_Rect ();
		ES2TypeManager.types[typeof(Sprite)] = new ES2_Sprite ();
		ES2TypeManager.types[typeof(Texture)] = new ES2_Texture ();
		ES2TypeManager.types[typeof(Vector2)] = new ES2_Vector2 ();
		ES2TypeManager.types[typeof(Vector3)] = new ES2_Vector3 ();
		ES2TypeManager.types[typeof(Vector4)] = new ES2_Vector4 ();
		ES2TypeManager.types[typeof(BoxCollider)] = new ES2_BoxCollider ();
		ES2TypeManager.types[typeof(CapsuleCollider)] = new ES2_CapsuleCollider ();
		ES2TypeManager.types[typeof(MeshCollider)] = new ES2_MeshCollider ();
		ES2TypeManager.types[typeof(PolygonCollider2D)] = new ES2_PolygonCollider2D ();
		ES2TypeManager.types[typeof(SkinnedMeshRenderer)] = new ES2_SkinnedMeshRenderer ();
		ES2TypeManager.types[typeof(SphereCollider)] = new ES2_SphereCollider ();
		ES2TypeManager.types[typeof(Transform)] = new ES2_Transform ();
		ES2TypeManager.types[typeof(bool)] = new ES2_bool ();
		ES2TypeManager.types[typeof(byte)] = new ES2_byte ();
		ES2TypeManager.types[typeof(char)] = new ES2_char ();
		ES2TypeManager.types[typeof(decimal)] = new ES2_decimal ();
		ES2TypeManager.types[typeof(double)] = new ES2_double ();
		ES2TypeManager.types[typeof(float)] = new ES2_float ();
		ES2TypeManager.types[typeof(int)] = new ES2_int ();
		ES2TypeManager.types[typeof(long)] = new ES2_long ();
		ES2TypeManager.types[typeof(object)] = new ES2_object ();
		ES2TypeManager.types[typeof(sbyte)] = new ES2_sbyte ();
		ES2TypeManager.types[typeof(short)] = new ES2_short ();
		ES2TypeManager.types[typeof(string)] = new ES2_string ();
		ES2TypeManager.types[typeof(uint)] = new ES2_uint ();
		ES2TypeManager.types[typeof(ulong)] = new ES2_ulong ();
        ES2TypeManager.types[typeof(ushort)] = new ES2_ushort();
        ES2TypeManager.types[typeof(AudioClip)] = new ES2_AudioClip();
        // The GameObject entry writes only those components for which ES2TypeManager.GetES2Type
        // returns a type, so what it can save depends on what is registered.
        ES2TypeManager.types[typeof(GameObject)] = new ES2_GameObject();

		// set initialised flag
		ES2.initialised = true;

	}
}
