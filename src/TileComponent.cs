/*
 * MonoBehaviour on each tile prefab that shows placement feedback. Awake adds a highlight overlay
 * prefab as a child and hides its Avalible, Occupied and OutOfBounds children. Highlight and
 * HighlightForTool then show these according to the linked Tile's buildability. SetTile must run
 * before either highlight method, and the Tile constructor does this.
 */
using UnityEngine;

public class TileComponent : MonoBehaviour
{
    private GameObject highlightState;
    private GameObject avalibleState;
    private GameObject occupiedState;
    private GameObject outOfBoundsState;
    private bool testMode = false;

    public bool clicked = false;

    public int localPosX;
    public int localPosZ;
    private Tile tile;
    public bool isWalkable;
    public bool isBuildable;

    public void Awake()
    {
        this.gameObject.name = this.gameObject.name.Replace("(Clone)", string.Empty);

        highlightState = (GameObject)Instantiate(Constant.GetObject("Prefabs/Tiles/HighlightState"));
        // With worldPositionStays false, the overlay keeps its prefab-local offset relative to
        // this tile.
        highlightState.transform.SetParent(transform, false);
        avalibleState = highlightState.transform.Find("Avalible").gameObject;
        occupiedState = highlightState.transform.Find("Occupied").gameObject;
        outOfBoundsState = highlightState.transform.Find("OutOfBounds").gameObject;
        Constant.ToggleVisible(outOfBoundsState, false);
        Constant.ToggleVisible(avalibleState, false);
        Constant.ToggleVisible(occupiedState, false);
    }

    public void HighlightTest(bool enabled)
    {
        Constant.ToggleVisible(occupiedState, enabled);
        // Nothing here clears testMode once it is set, so both highlight methods return early from
        // then on.
        testMode = true;
    }

    public void HighlightForTool(bool enabled)
    {
        if (testMode)
        {
            return;
        }

        if (!enabled)
        {
            Constant.ToggleVisible(occupiedState, false);
            Constant.ToggleVisible(avalibleState, false);
            Constant.ToggleVisible(outOfBoundsState, false);
            return;
        }

        // IsBuildable is already false out of bounds, so exactly one state shows. Out-of-bounds
        // tiles show only OutOfBounds, and all other tiles show either Avalible or Occupied.
        bool isBuildable = tile.IsBuildable() && !GetTile().IsOutOfBounds();
        bool isNotBuildable = !isBuildable && !GetTile().IsOutOfBounds();

        Constant.ToggleVisible(avalibleState, isBuildable);
        Constant.ToggleVisible(occupiedState, isNotBuildable);
        Constant.ToggleVisible(outOfBoundsState, GetTile().IsOutOfBounds());
    }

    public void Highlight(bool enabled)
    {
        if(testMode)
        {
            return;
        }

        if(!enabled)
        {    
            Constant.ToggleVisible(occupiedState, false);
            Constant.ToggleVisible(avalibleState, false);
            return;
        }

        // Out-of-bounds tiles show Occupied here, and turning the highlight off does not hide the
        // OutOfBounds overlay.
        bool isBuildable = tile.IsBuildable();
        bool isNotBuildable = !isBuildable;

        Constant.ToggleVisible(avalibleState, isBuildable);
        Constant.ToggleVisible(occupiedState, isNotBuildable);
    }

    public void SetTile(Tile tile)
    {
        this.tile = tile;
    }

    public Tile GetTile()
    {
        return this.tile;
    }
}
