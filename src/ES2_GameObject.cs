using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Saved layout: the number of supported components, then one ES2Type hash followed by that
/// component for each of them.
/// </summary>
public sealed class ES2_GameObject : ES2Type
{
    public ES2_GameObject() : base(typeof(UnityEngine.GameObject)) {}

    /// <summary>
    /// Components with no registered ES2Type are left out, and the count covers only the ones
    /// written.
    /// </summary>
    public override void Write(object data, ES2Writer writer)
    {
        // get all components for this game object
        Component[] components = ((GameObject)data).GetComponents(typeof(Component));

        // create list for found non null ES2 components
        List<Component> comps = new List<Component>();

	    // collect the components that we support
        foreach( Component component in components)
        {
            // check if this component type is supported
            if(ES2TypeManager.GetES2Type(component.GetType()) != null){ comps.Add( component ); }
        }

        // write the total number of supported components
        writer.Write(comps.Count);

        // for each component that is supported write the ES2Type hash code so we know how to read it and write component
        foreach(Component component in comps)
        {
            // get ES2 type from hash
            ES2Type es2Type = ES2TypeManager.GetES2Type(component.GetType());
            // write ES2 hash code for this component
            writer.Write(es2Type.hash);
            // write the component with correct type indicated by the hash code
            writer.Write(component);
        }
    }

    /// <summary>
    /// Reads into a GameObject that already exists.
    /// </summary>
    public override void Read(ES2Reader reader, object c)
    {
        GameObject gameObject = (GameObject)c;

        // read how many components were written
        int componentCount = reader.Read<int>();

        // read each components ES2 hash code and read this component at the same time
        for(int i = 0; i < componentCount; i++)
        {
            // get ES2 type from hash
            ES2Type es2Type = ES2TypeManager.GetES2Type( reader.Read<int>() );

            // check if saved component type exists already on this game object
            Component component = gameObject.GetComponent(es2Type.type);
            // create new instance of component if component not found
            if(component == null){component = gameObject.AddComponent(es2Type.type);}

            // read component using type indicated by the hash
            reader.Read<object>(es2Type, component);
        }
    }

    /// <summary>
    /// The new GameObject is created in the active scene before its components are read.
    /// </summary>
    public override object Read (ES2Reader reader)
    {
        // create new instance of game object to read into
        GameObject gameObject = new GameObject();
        // read into this new game object
        Read (reader, gameObject);
        // return game object
        return gameObject;
    }

}
