/*
 * Empty service type that adds nothing to what Service<SettingService> provides.
 */
using UnityEngine;

public class SettingService : Service<SettingService>
{
}
