/*
 * Bundles one message's fields into a mutable value type, so each assignment makes an independent
 * copy, and any String field left unset stays null.
 */
using System;

namespace VVXServer
{
	public struct PcmmMessage
	{
		/// <summary>
		/// Nothing here links code to which of the other fields are filled in.
		/// </summary>
		public int code;
		public int aom_type;
		public int aom_count;
		public Boolean fsne_enable;
		public String cpu;
		public String tftp;
		public String mac;
		public Boolean mute_or_handsfree;
		public Boolean start_test;
		public String device_name;
		public int noe_evet_opcode;

		public int noe_object_id;
		public int noe_index;
		public String noe_value;

		public int noe_contectorsliderbarvalue;

		public int noe_routing_code;

		public String filename;

		public int audiohandset_act;
		public int audiohandset_val1;

		public int cmd;
		public int param;

		public String realmac;
		public String pseudomac;

		public String dtls_pass;
		public String fingerprint_filename;
	}
}
