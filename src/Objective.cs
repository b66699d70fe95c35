/*
 * Tutorial steps that point the player at a block, a turret or a button and report when the player
 * has acted on it. Each step shows its text and arrow in Indicate, is polled through Update and
 * IsCompleted, and removes its arrow or listener in OnComplete. The build and upgrade steps hold
 * an ordered array of simpler steps and walk through it with an index that starts at -1. Indicate
 * must run before Update, because Update reads objectives[index].
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Subclasses are used in this order: Indicate once to show the step, then Update and IsCompleted
/// each frame until IsCompleted returns true, then OnComplete to remove what Indicate created.
/// </summary>
public abstract class Objective {
  protected string taskDescription;
  public abstract bool IsCompleted();
  public abstract void Update();
  public abstract void OnComplete();
  public Objective(string description) {
    this.taskDescription = description;
  }

  public Objective() {
  }

  /// <summary>
  /// An empty description leaves the TutorialDescription text unchanged, so sub-steps built with
  /// string.Empty keep their parent's text on screen.
  /// </summary>
  virtual public void Indicate() {
    if (this.taskDescription.Length > 0) {
      GameObject.Find("TutorialDescription").GetComponent<Text>().text = this.taskDescription; 
    }
  }

  /// <summary>
  /// Searches every turret of the building component in turn and returns null when none occupies
  /// the block.
  /// </summary>
  protected TurretComponent GetTurretAtBlock(Block block) {
    foreach (var turret in Constant.GetBuildingComponent().allTurrets) {
      if (turret.GetOccupiedBlock() == block) {
        return turret;
      }
    }
    return null;
  }
}

public class ObjectiveBuildTurret : Objective {
  Block turretLocation;
  GameObject arrow;
  Objective[] objectives;
  string description;
  /// <summary>
  /// -1 means no step has started; Indicate moves it to 0, and it equals objectives.Length once
  /// every step is done.
  /// </summary>
  int index = -1;

  public ObjectiveBuildTurret(string description, Block b) : base(description) {
    turretLocation = b;

    // The steps run in order: select the target block, then press the Machine Gun button in the
    // bottom panel's BuildTurretPanel. The button is looked up here, so it must exist when the
    // objective is constructed.
    objectives = new Objective[] {
      new ObjectiveSelectBlock(string.Empty, turretLocation),
      new ObjectiveSelectButton(string.Empty, GameObject.Find("BottomPanel").transform.Find("BuildTurretPanel").Find("Machine Gun").GetComponent<Button>())
    };
  }

  override public void Indicate() {
    base.Indicate();
    NextObjective();
  }

  override public bool IsCompleted() {
    return objectives.Length == index;
  }

  override public void OnComplete() {}

  /// <summary>
  /// Once IsCompleted is true, index equals objectives.Length, so this must no longer be called.
  /// </summary>
  override public void Update() {
    if (objectives[index].IsCompleted()) {
      NextObjective();
    }
  }

  /// <summary>
  /// Completes the current step, advances, and shows the next step if one remains. With two steps,
  /// index goes -1, 0, 1, 2, and the last call only completes step 1.
  /// </summary>
  public void NextObjective() {
    if (index != -1) {
      objectives[index].OnComplete();
    }
    index++;
    if (index < objectives.Length) {
      objectives[index].Indicate();
    }
  }
}

public class ObjectiveSelectBlock : Objective {
  Block block;
  GameObject arrow;
  public ObjectiveSelectBlock(string description, Block b) : base(description) {
    block = b;
  }

  override public void Indicate() {
    base.Indicate();
    Vector3 center = block.center;
    // The arrow comes from SimplePool and goes back to it in OnComplete; Activate places it above
    // the block's center in world space.
    arrow = SimplePool.Spawn(Constant.GetObject("Prefabs/UI/Tutorial/Arrow"), Vector3.zero, Quaternion.identity);
    TutorialArrow arrowScript = arrow.GetComponent<TutorialArrow>();
    arrowScript.locationType = TutorialArrow.LocationType.WorldSpace;
    arrowScript.Activate(center);
  }

  override public void Update() {}

  override public bool IsCompleted() {
    return Constant.GetBuildingComponent().GetSelectedBlock() == block;
  }

  override public void OnComplete() {
    SimplePool.Despawn(arrow);
  }
}

public class ObjectiveSelectButton : Objective {

  Button button;
  /// <summary>
  /// Set by the click listener and not cleared anywhere in this class.
  /// </summary>
  bool buttonClicked;
  GameObject arrow;
  public ObjectiveSelectButton(string description, Button btn) : base(description) {
    button = btn;
  }

  override public void Indicate() {
    base.Indicate();
    // Added on each Indicate and removed on completion.
    button.onClick.AddListener(this.ButtonClicked);
    arrow = SimplePool.Spawn(Constant.GetObject("Prefabs/UI/Tutorial/Arrow"), Vector3.zero, Quaternion.identity);
    TutorialArrow arrowScript = arrow.GetComponent<TutorialArrow>();
    arrowScript.locationType = TutorialArrow.LocationType.ScreenSpace;
    // A screen-space arrow is placed at the button's transform position.
    arrowScript.Activate(button.transform.position);
  }

  override public bool IsCompleted() {
    return buttonClicked;
  }

  override public void Update() {}

  override public void OnComplete() {
    button.onClick.RemoveListener(this.ButtonClicked);
    SimplePool.Despawn(arrow);
  }

  public void ButtonClicked() {
    this.buttonClicked = true;
  }
}

public class ObjectiveSelectTurret : Objective {
  TurretComponent turret;
  Block block;
  GameObject arrow;
  public ObjectiveSelectTurret(string description, Block b) : base(description) {
    this.block = b;
  }

  override public void Indicate() {
    base.Indicate();
    // The turret is looked up when the step is shown, not at construction, so it must already be
    // built by then. Completion compares the selected turret with this instance.
    this.turret = GetTurretAtBlock(this.block);
    arrow = SimplePool.Spawn(Constant.GetObject("Prefabs/UI/Tutorial/Arrow"), Vector3.zero, Quaternion.identity);
    TutorialArrow arrowScript = arrow.GetComponent<TutorialArrow>();
    arrowScript.locationType = TutorialArrow.LocationType.WorldSpace;
    arrowScript.Activate(this.turret.transform.position);
  }

  override public void Update() {}

  override public bool IsCompleted() {
    return Constant.GetBuildingComponent().GetSelectedTurret() == this.turret;
  }

  override public void OnComplete() {
    SimplePool.Despawn(arrow);
  }
}


public class ObjectiveUpgradeTurret : Objective {
  Block block;
  GameObject arrow;
  Objective[] objectives;
  int index = -1;

  public ObjectiveUpgradeTurret(string description, Block block) : base(description) {
    // Steps through its sub-steps the same way ObjectiveBuildTurret does: select the turret on the
    // block, then press the UpgradeButton under the EditPanel's Spot_3.
    this.objectives = new Objective[] {
      new ObjectiveSelectTurret(string.Empty, block),
      new ObjectiveSelectButton(string.Empty, GameObject.Find("DynamicCanvas").transform.Find("EditPanel").Find("Spot_3").Find("UpgradeButton").GetComponent<Button>())
    };
  }

  override public void Indicate() {
    base.Indicate();
    NextObjective();
  }

  override public bool IsCompleted() {
    return objectives.Length == index;
  }

  override public void OnComplete() {

  }

  override public void Update() {
    if (objectives[index].IsCompleted()) {
      NextObjective();
    }
  }

  public void NextObjective() {
    if (index != -1) {
      objectives[index].OnComplete();
    }
    index++;
    if (index < objectives.Length) {
      objectives[index].Indicate();
    }
  }
}
