/*
 * Stage record holding the score needed to win the stage.
 */
using UnityEngine;

public class MasterStage : Model
{
    public int TargetScore { get; set; }
}
