/*
 * Builds a stack of tower parts by cloning TowerPrefab under this object. Start hides the template
 * and adds three parts, each placed 25 units below or above the active part nearest the camera's
 * height.
 */
using UnityEngine;
using System.Linq;

[System.Obsolete("Not implemented")]
public partial class TowerPartsController : MonoBehaviour
{
    public Camera CustomCamera;
    public Transform TowerPrefab;

    void Start()
    {
        if (!CustomCamera)
        {
            CustomCamera = Camera.main;
        }

        // Clones copy this inactive state, so AddTowerPart activates each one.
        TowerPrefab.gameObject.SetActive(false);

        AddTowerPart();
        AddTowerPart();
        AddTowerPart();

    }

    #region Getters

    Transform[] Childs {
        get {
            // Only active children, lowest world y first, so index 0 in ChildVisibled is the
            // bottom part.
            return transform
                .GetChilds()
                .Where(x => x.gameObject.active)
                .OrderBy(x => x.transform.position.y)
                .ToArray();
        }
    }

    /// <summary>
    /// The part nearest the camera's height, with its index in Childs; null when there is none.
    /// </summary>
    VisibledModel ChildVisibled {
        get {
            var cameraY = CustomCamera.transform.position.y;
            return Childs
                .Select((x, i) => new VisibledModel { Item = x, Index = i })
                .OrderBy(x => Mathf.Abs(x.Y - cameraY))
                .FirstOrDefault();
        }
    }
    #endregion

    private void AddTowerPart()
    {
        // Read before instantiating, so the new clone cannot be its own base.
        var @base = ChildVisibled;
        Transform item = Instantiate(TowerPrefab, this.transform);

        item.gameObject.SetActive(true);

        // On the first call there is no active part yet, so the clone stays where Instantiate put
        // it.
        if (@base == null)
            return;

        var distanceY = 25;

        // Trace: part A at y 0 stands alone with index 0, so B goes to -25; on the next call, if A
        // is nearest the camera, it has index 1 and C goes to 25.
        if (@base.Index == 0)
        {
            item.transform.position = @base.GetPosition(-distanceY);
        }
        else
        {
            item.transform.position = @base.GetPosition(distanceY);
        }
    }

    private class VisibledModel
    {
        public Transform Item;
        public int Index;

        public float X
        {
            get
            {
                return Item.position.x;
            }
        }

        public float Y
        {
            get
            {
                return Item.position.y;
            }
        }

        public float Z
        {
            get
            {
                return Item.position.z;
            }
        }

        public Vector3 GetPosition(float yOffset)
        {
            return new Vector3(X, Y + yOffset, Z);
        }
    }

    void Update()
    {
    }
}
