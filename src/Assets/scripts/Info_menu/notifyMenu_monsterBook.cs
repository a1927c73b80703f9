/*
 * Extends the message popup with a monster's name and a live copy of the monster prefab. The copy
 * is placed at the local origin of monterPlace, and its whole hierarchy is moved to layer 15.
 */
using UnityEngine;

public class notifyMenu_monsterBook : notifyMenu_message {

    [SerializeField]
    tk2dTextMesh mNameTxt;

    [SerializeField]
    GameObject monterPlace;

    public void SetMessageMob(string message, string mName,GameObject monsterPrefab)
    {

        messageTextMesh.text = message;
        messageTextMesh.maxChars = message.Length;
        messageTextMesh.Commit();

        mNameTxt.text =mName;
        mNameTxt.maxChars = mName.Length;
        mNameTxt.Commit();

        // The copy is created at the world origin and then reparented, and its local position is
        // reset so it sits exactly on monterPlace.
        var mob = (GameObject)Instantiate(monsterPrefab,new Vector3(0f,0f,0f), Quaternion.identity);
        mob.transform.parent = monterPlace.transform;
        mob.transform.localPosition = new Vector3(0f,0f,0f);
        changeLayer(mob, 15);
    }

    /// <summary>
    /// Recursive: sets the layer on g and on each child, then descends into that child, so every
    /// depth of the hierarchy ends up on layerVal.
    /// </summary>
    void changeLayer(GameObject g,int layerVal)
    {
        g.layer = layerVal;
        foreach(Transform t in g.transform){
            t.gameObject.layer = layerVal;
            changeLayer(t.gameObject, layerVal);
            }
    }
}
