/*
 * Rule asset listing the body-part score types that count for this mode.
 */
using UnityEngine;
using System.Collections.Generic;

public class RuleConditionalBodyPartsDescriptor : GameModeRule
{
    public List<CameraMode.ElementScoreType> m_BodyParts;
}
