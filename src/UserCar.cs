/*
 * Model type for owned cars, with no fields of its own.
 */
using UnityEngine;

public class UserCar : Model
{ }
