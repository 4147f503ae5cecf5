/*
 * Screen flow that uses the base state machine without overriding anything.
 */
using UnityEngine;
using System.Security.Cryptography;

public class TortezaFlowBodyDetail : TortezaFlowBase {
	public TortezaFlowBodyDetail() {
	}
}
