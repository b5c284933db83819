#pragma warning disable 1591

namespace FleetView.Droid {
	
	
	/// <summary>
	/// Helper classes that expose any resources (images, layouts, styles, etc.) that exist in the executing Application
	/// </summary>
	public partial class Resource {
		
		public partial class Drawable {
			
			// aapt resource value: 0x7F070000
			public const int FVLogo = 2131165184;
			
			// aapt resource value: 0x7F070001
			public const int ic_compass = 2131165185;
			
			// aapt resource value: 0x7F070002
			public const int ic_compass_north = 2131165186;
			
			// aapt resource value: 0x7F070003
			public const int ic_editBlue = 2131165187;
			
			// aapt resource value: 0x7F070004
			public const int ic_layers = 2131165188;
			
			// aapt resource value: 0x7F070005
			public const int ic_my_location = 2131165189;
			
			// aapt resource value: 0x7F070006
			public const int ic_plusBlue = 2131165190;
			
			// aapt resource value: 0x7F070007
			public const int ic_speed = 2131165191;
			
			// aapt resource value: 0x7F070008
			public const int icon_map_combine_00_0033ff = 2131165192;
			
			// aapt resource value: 0x7F070009
			public const int icon_map_combine_00_006666 = 2131165193;
			
			// aapt resource value: 0x7F07000A
			public const int icon_map_combine_00_00cc99 = 2131165194;
			
			// aapt resource value: 0x7F07000B
			public const int icon_map_combine_00_00ccff = 2131165195;
			
			// aapt resource value: 0x7F07000C
			public const int icon_map_combine_00_333333 = 2131165196;
			
			// aapt resource value: 0x7F07000D
			public const int icon_map_combine_00_3399ff = 2131165197;
			
			// aapt resource value: 0x7F07000E
			public const int icon_map_combine_00_660099 = 2131165198;
			
			// aapt resource value: 0x7F07000F
			public const int icon_map_combine_00_990066 = 2131165199;
			
			// aapt resource value: 0x7F070010
			public const int icon_map_combine_00_993300 = 2131165200;
			
			// aapt resource value: 0x7F070011
			public const int icon_map_combine_00_9966ff = 2131165201;
			
			// aapt resource value: 0x7F070012
			public const int icon_map_combine_00_999999 = 2131165202;
			
			// aapt resource value: 0x7F070013
			public const int icon_map_combine_00_cc00cc = 2131165203;
			
			// aapt resource value: 0x7F070014
			public const int icon_map_combine_00_cc6600 = 2131165204;
			
			// aapt resource value: 0x7F070015
			public const int icon_map_combine_00_cc9900 = 2131165205;
			
			// aapt resource value: 0x7F070016
			public const int icon_map_combine_00_ff6666 = 2131165206;
			
			// aapt resource value: 0x7F070017
			public const int icon_map_combine_100_0033ff = 2131165207;
			
			// aapt resource value: 0x7F070018
			public const int icon_map_combine_100_006666 = 2131165208;
			
			// aapt resource value: 0x7F070019
			public const int icon_map_combine_100_00cc99 = 2131165209;
			
			// aapt resource value: 0x7F07001A
			public const int icon_map_combine_100_00ccff = 2131165210;
			
			// aapt resource value: 0x7F07001B
			public const int icon_map_combine_100_333333 = 2131165211;
			
			// aapt resource value: 0x7F07001C
			public const int icon_map_combine_100_3399ff = 2131165212;
			
			// aapt resource value: 0x7F07001D
			public const int icon_map_combine_100_660099 = 2131165213;
			
			// aapt resource value: 0x7F07001E
			public const int icon_map_combine_100_990066 = 2131165214;
			
			// aapt resource value: 0x7F07001F
			public const int icon_map_combine_100_993300 = 2131165215;
			
			// aapt resource value: 0x7F070020
			public const int icon_map_combine_100_9966ff = 2131165216;
			
			// aapt resource value: 0x7F070021
			public const int icon_map_combine_100_999999 = 2131165217;
			
			// aapt resource value: 0x7F070022
			public const int icon_map_combine_100_cc00cc = 2131165218;
			
			// aapt resource value: 0x7F070023
			public const int icon_map_combine_100_cc6600 = 2131165219;
			
			// aapt resource value: 0x7F070024
			public const int icon_map_combine_100_cc9900 = 2131165220;
			
			// aapt resource value: 0x7F070025
			public const int icon_map_combine_100_ff6666 = 2131165221;
			
			// aapt resource value: 0x7F070026
			public const int icon_map_combine_20_0033ff = 2131165222;
			
			// aapt resource value: 0x7F070027
			public const int icon_map_combine_20_006666 = 2131165223;
			
			// aapt resource value: 0x7F070028
			public const int icon_map_combine_20_00cc99 = 2131165224;
			
			// aapt resource value: 0x7F070029
			public const int icon_map_combine_20_00ccff = 2131165225;
			
			// aapt resource value: 0x7F07002A
			public const int icon_map_combine_20_333333 = 2131165226;
			
			// aapt resource value: 0x7F07002B
			public const int icon_map_combine_20_3399ff = 2131165227;
			
			// aapt resource value: 0x7F07002C
			public const int icon_map_combine_20_660099 = 2131165228;
			
			// aapt resource value: 0x7F07002D
			public const int icon_map_combine_20_990066 = 2131165229;
			
			// aapt resource value: 0x7F07002E
			public const int icon_map_combine_20_993300 = 2131165230;
			
			// aapt resource value: 0x7F07002F
			public const int icon_map_combine_20_9966ff = 2131165231;
			
			// aapt resource value: 0x7F070030
			public const int icon_map_combine_20_999999 = 2131165232;
			
			// aapt resource value: 0x7F070031
			public const int icon_map_combine_20_cc00cc = 2131165233;
			
			// aapt resource value: 0x7F070032
			public const int icon_map_combine_20_cc6600 = 2131165234;
			
			// aapt resource value: 0x7F070033
			public const int icon_map_combine_20_cc9900 = 2131165235;
			
			// aapt resource value: 0x7F070034
			public const int icon_map_combine_20_ff6666 = 2131165236;
			
			// aapt resource value: 0x7F070035
			public const int icon_map_combine_40_0033ff = 2131165237;
			
			// aapt resource value: 0x7F070036
			public const int icon_map_combine_40_006666 = 2131165238;
			
			// aapt resource value: 0x7F070037
			public const int icon_map_combine_40_00cc99 = 2131165239;
			
			// aapt resource value: 0x7F070038
			public const int icon_map_combine_40_00ccff = 2131165240;
			
			// aapt resource value: 0x7F070039
			public const int icon_map_combine_40_333333 = 2131165241;
			
			// aapt resource value: 0x7F07003A
			public const int icon_map_combine_40_3399ff = 2131165242;
			
			// aapt resource value: 0x7F07003B
			public const int icon_map_combine_40_660099 = 2131165243;
			
			// aapt resource value: 0x7F07003C
			public const int icon_map_combine_40_990066 = 2131165244;
			
			// aapt resource value: 0x7F07003D
			public const int icon_map_combine_40_993300 = 2131165245;
			
			// aapt resource value: 0x7F07003E
			public const int icon_map_combine_40_9966ff = 2131165246;
			
			// aapt resource value: 0x7F07003F
			public const int icon_map_combine_40_999999 = 2131165247;
			
			// aapt resource value: 0x7F070040
			public const int icon_map_combine_40_cc00cc = 2131165248;
			
			// aapt resource value: 0x7F070041
			public const int icon_map_combine_40_cc6600 = 2131165249;
			
			// aapt resource value: 0x7F070042
			public const int icon_map_combine_40_cc9900 = 2131165250;
			
			// aapt resource value: 0x7F070043
			public const int icon_map_combine_40_ff6666 = 2131165251;
			
			// aapt resource value: 0x7F070044
			public const int icon_map_combine_60_0033ff = 2131165252;
			
			// aapt resource value: 0x7F070045
			public const int icon_map_combine_60_006666 = 2131165253;
			
			// aapt resource value: 0x7F070046
			public const int icon_map_combine_60_00cc99 = 2131165254;
			
			// aapt resource value: 0x7F070047
			public const int icon_map_combine_60_00ccff = 2131165255;
			
			// aapt resource value: 0x7F070048
			public const int icon_map_combine_60_333333 = 2131165256;
			
			// aapt resource value: 0x7F070049
			public const int icon_map_combine_60_3399ff = 2131165257;
			
			// aapt resource value: 0x7F07004A
			public const int icon_map_combine_60_660099 = 2131165258;
			
			// aapt resource value: 0x7F07004B
			public const int icon_map_combine_60_990066 = 2131165259;
			
			// aapt resource value: 0x7F07004C
			public const int icon_map_combine_60_993300 = 2131165260;
			
			// aapt resource value: 0x7F07004D
			public const int icon_map_combine_60_9966ff = 2131165261;
			
			// aapt resource value: 0x7F07004E
			public const int icon_map_combine_60_999999 = 2131165262;
			
			// aapt resource value: 0x7F07004F
			public const int icon_map_combine_60_cc00cc = 2131165263;
			
			// aapt resource value: 0x7F070050
			public const int icon_map_combine_60_cc6600 = 2131165264;
			
			// aapt resource value: 0x7F070051
			public const int icon_map_combine_60_cc9900 = 2131165265;
			
			// aapt resource value: 0x7F070052
			public const int icon_map_combine_60_ff6666 = 2131165266;
			
			// aapt resource value: 0x7F070053
			public const int icon_map_combine_80_0033ff = 2131165267;
			
			// aapt resource value: 0x7F070054
			public const int icon_map_combine_80_006666 = 2131165268;
			
			// aapt resource value: 0x7F070055
			public const int icon_map_combine_80_00cc99 = 2131165269;
			
			// aapt resource value: 0x7F070056
			public const int icon_map_combine_80_00ccff = 2131165270;
			
			// aapt resource value: 0x7F070057
			public const int icon_map_combine_80_333333 = 2131165271;
			
			// aapt resource value: 0x7F070058
			public const int icon_map_combine_80_3399ff = 2131165272;
			
			// aapt resource value: 0x7F070059
			public const int icon_map_combine_80_660099 = 2131165273;
			
			// aapt resource value: 0x7F07005A
			public const int icon_map_combine_80_990066 = 2131165274;
			
			// aapt resource value: 0x7F07005B
			public const int icon_map_combine_80_993300 = 2131165275;
			
			// aapt resource value: 0x7F07005C
			public const int icon_map_combine_80_9966ff = 2131165276;
			
			// aapt resource value: 0x7F07005D
			public const int icon_map_combine_80_999999 = 2131165277;
			
			// aapt resource value: 0x7F07005E
			public const int icon_map_combine_80_cc00cc = 2131165278;
			
			// aapt resource value: 0x7F07005F
			public const int icon_map_combine_80_cc6600 = 2131165279;
			
			// aapt resource value: 0x7F070060
			public const int icon_map_combine_80_cc9900 = 2131165280;
			
			// aapt resource value: 0x7F070061
			public const int icon_map_combine_80_ff6666 = 2131165281;
			
			// aapt resource value: 0x7F070062
			public const int icon_map_offline = 2131165282;
			
			// aapt resource value: 0x7F070063
			public const int icon_map_tractor_0033ff = 2131165283;
			
			// aapt resource value: 0x7F070064
			public const int icon_map_tractor_006666 = 2131165284;
			
			// aapt resource value: 0x7F070065
			public const int icon_map_tractor_00cc99 = 2131165285;
			
			// aapt resource value: 0x7F070066
			public const int icon_map_tractor_00ccff = 2131165286;
			
			// aapt resource value: 0x7F070067
			public const int icon_map_tractor_333333 = 2131165287;
			
			// aapt resource value: 0x7F070068
			public const int icon_map_tractor_3399ff = 2131165288;
			
			// aapt resource value: 0x7F070069
			public const int icon_map_tractor_660099 = 2131165289;
			
			// aapt resource value: 0x7F07006A
			public const int icon_map_tractor_990066 = 2131165290;
			
			// aapt resource value: 0x7F07006B
			public const int icon_map_tractor_993300 = 2131165291;
			
			// aapt resource value: 0x7F07006C
			public const int icon_map_tractor_9966ff = 2131165292;
			
			// aapt resource value: 0x7F07006D
			public const int icon_map_tractor_999999 = 2131165293;
			
			// aapt resource value: 0x7F07006E
			public const int icon_map_tractor_cc00cc = 2131165294;
			
			// aapt resource value: 0x7F07006F
			public const int icon_map_tractor_cc6600 = 2131165295;
			
			// aapt resource value: 0x7F070070
			public const int icon_map_tractor_cc9900 = 2131165296;
			
			// aapt resource value: 0x7F070071
			public const int icon_map_tractor_ff6666 = 2131165297;
			
			// aapt resource value: 0x7F070072
			public const int icon_wg_m_feldhaecksler = 2131165298;
			
			// aapt resource value: 0x7F070073
			public const int icon_wg_m_maehdrescher = 2131165299;
			
			// aapt resource value: 0x7F070074
			public const int icon_wg_m_traktor = 2131165300;
			
			// aapt resource value: 0x7F070075
			public const int icon_wl_m_feldhaecksler = 2131165301;
			
			// aapt resource value: 0x7F070076
			public const int icon_wl_m_maehdrescher = 2131165302;
			
			// aapt resource value: 0x7F070077
			public const int icon_wl_m_traktor = 2131165303;
			
			// aapt resource value: 0x7F070078
			public const int map_icon_vorsatz_green = 2131165304;
			
			// aapt resource value: 0x7F070079
			public const int map_icon_vorsatz_grey = 2131165305;
			
			// aapt resource value: 0x7F07007A
			public const int map_icon_vorsatz_red = 2131165306;
			
			// aapt resource value: 0x7F07007B
			public const int value_icon_list_busy = 2131165307;
			
			// aapt resource value: 0x7F07007C
			public const int value_icon_list_korntank_black = 2131165308;
			
			// aapt resource value: 0x7F07007D
			public const int value_icon_list_korntank_grey = 2131165309;
			
			// aapt resource value: 0x7F07007E
			public const int value_icon_list_korntank_red = 2131165310;
			
			// aapt resource value: 0x7F07007F
			public const int value_icon_list_korntank_yellow = 2131165311;
			
			// aapt resource value: 0x7F070080
			public const int value_icon_list_parking = 2131165312;
			
			static Drawable() {
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Drawable() {
			}
		}
		
		public partial class Id {
			
			// aapt resource value: 0x7F080000
			public const int action_delete_workGroup = 2131230720;
			
			// aapt resource value: 0x7F080001
			public const int cb_followed = 2131230721;
			
			// aapt resource value: 0x7F080002
			public const int centerOwnPositionButton = 2131230722;
			
			// aapt resource value: 0x7F080003
			public const int changeMapDirectionButton = 2131230723;
			
			// aapt resource value: 0x7F080004
			public const int content_frame = 2131230724;
			
			// aapt resource value: 0x7F080005
			public const int create_workingGroup_menu_create = 2131230725;
			
			// aapt resource value: 0x7F080006
			public const int donorName = 2131230726;
			
			// aapt resource value: 0x7F080007
			public const int dragLayout = 2131230727;
			
			// aapt resource value: 0x7F080008
			public const int drawerLayout = 2131230728;
			
			// aapt resource value: 0x7F080009
			public const int drawer_layout = 2131230729;
			
			// aapt resource value: 0x7F08000A
			public const int editbutton = 2131230730;
			
			// aapt resource value: 0x7F08000B
			public const int externalMachineName = 2131230731;
			
			// aapt resource value: 0x7F08000C
			public const int frameLayoutMap = 2131230732;
			
			// aapt resource value: 0x7F08000D
			public const int icon = 2131230733;
			
			// aapt resource value: 0x7F08000E
			public const int iv_grain_tank_level_icon = 2131230734;
			
			// aapt resource value: 0x7F08000F
			public const int iv_icon = 2131230735;
			
			// aapt resource value: 0x7F080010
			public const int iv_machine_icon = 2131230736;
			
			// aapt resource value: 0x7F080011
			public const int iv_machine_state = 2131230737;
			
			// aapt resource value: 0x7F080012
			public const int iv_machine_tank = 2131230738;
			
			// aapt resource value: 0x7F080013
			public const int iv_offline_icon = 2131230739;
			
			// aapt resource value: 0x7F080014
			public const int iv_speed_icon = 2131230740;
			
			// aapt resource value: 0x7F080015
			public const int iv_status_icon = 2131230741;
			
			// aapt resource value: 0x7F080016
			public const int leftDrawer = 2131230742;
			
			// aapt resource value: 0x7F080017
			public const int list_view = 2131230743;
			
			// aapt resource value: 0x7F080018
			public const int lv_machines = 2131230744;
			
			// aapt resource value: 0x7F080019
			public const int machineInfoBar = 2131230745;
			
			// aapt resource value: 0x7F08001A
			public const int machineName = 2131230746;
			
			// aapt resource value: 0x7F08001B
			public const int mapView = 2131230747;
			
			// aapt resource value: 0x7F08001C
			public const int menu_create_workgroup = 2131230748;
			
			// aapt resource value: 0x7F08001D
			public const int menu_item_navigation_drawer_item_data_privacy = 2131230749;
			
			// aapt resource value: 0x7F08001E
			public const int menu_item_navigation_drawer_item_imprint = 2131230750;
			
			// aapt resource value: 0x7F08001F
			public const int menu_item_navigation_drawer_item_map = 2131230751;
			
			// aapt resource value: 0x7F080020
			public const int menu_item_navigation_drawer_item_meeting_points = 2131230752;
			
			// aapt resource value: 0x7F080021
			public const int menu_item_navigation_drawer_item_settings = 2131230753;
			
			// aapt resource value: 0x7F080022
			public const int menu_item_navigation_drawer_item_terms_of_use = 2131230754;
			
			// aapt resource value: 0x7F080023
			public const int menu_item_navigation_drawer_item_third_party_licence = 2131230755;
			
			// aapt resource value: 0x7F080024
			public const int menu_select_workgroups = 2131230756;
			
			// aapt resource value: 0x7F080025
			public const int menu_toggle_list = 2131230757;
			
			// aapt resource value: 0x7F080026
			public const int nav_view = 2131230758;
			
			// aapt resource value: 0x7F080027
			public const int next = 2131230759;
			
			// aapt resource value: 0x7F080028
			public const int switchMapTypeButton = 2131230760;
			
			// aapt resource value: 0x7F080029
			public const int tb_default = 2131230761;
			
			// aapt resource value: 0x7F08002A
			public const int textView_CreateWorkGroupName = 2131230762;
			
			// aapt resource value: 0x7F08002B
			public const int title = 2131230763;
			
			// aapt resource value: 0x7F08002C
			public const int toolbar = 2131230764;
			
			// aapt resource value: 0x7F08002D
			public const int tv_color_bar = 2131230765;
			
			// aapt resource value: 0x7F08002E
			public const int tv_donor_name = 2131230766;
			
			// aapt resource value: 0x7F08002F
			public const int tv_grain_tank_level = 2131230767;
			
			// aapt resource value: 0x7F080030
			public const int tv_grain_tank_level_content = 2131230768;
			
			// aapt resource value: 0x7F080031
			public const int tv_machine_name = 2131230769;
			
			// aapt resource value: 0x7F080032
			public const int tv_machine_percent = 2131230770;
			
			// aapt resource value: 0x7F080033
			public const int tv_machine_speed = 2131230771;
			
			// aapt resource value: 0x7F080034
			public const int tv_machine_tank = 2131230772;
			
			// aapt resource value: 0x7F080035
			public const int tv_machine_unit = 2131230773;
			
			// aapt resource value: 0x7F080036
			public const int tv_offline_since = 2131230774;
			
			// aapt resource value: 0x7F080037
			public const int tv_offline_since_content = 2131230775;
			
			// aapt resource value: 0x7F080038
			public const int tv_speed = 2131230776;
			
			// aapt resource value: 0x7F080039
			public const int tv_speed_content = 2131230777;
			
			// aapt resource value: 0x7F08003A
			public const int tv_title = 2131230778;
			
			// aapt resource value: 0x7F08003B
			public const int workGroupDetailsListView = 2131230779;
			
			// aapt resource value: 0x7F08003C
			public const int workGroupName = 2131230780;
			
			// aapt resource value: 0x7F08003D
			public const int workGroupsListView = 2131230781;
			
			static Id() {
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Id() {
			}
		}
		
		public partial class Layout {
			
			// aapt resource value: 0x7F0B0000
			public const int CreateWorkgroupName = 2131427328;
			
			// aapt resource value: 0x7F0B0001
			public const int activity_machines_selection = 2131427329;
			
			// aapt resource value: 0x7F0B0002
			public const int activity_main = 2131427330;
			
			// aapt resource value: 0x7F0B0003
			public const int activity_workGroupDetails = 2131427331;
			
			// aapt resource value: 0x7F0B0004
			public const int adapter_workGroup_details = 2131427332;
			
			// aapt resource value: 0x7F0B0005
			public const int adapter_workGroup_detailsSectionHeader = 2131427333;
			
			// aapt resource value: 0x7F0B0006
			public const int adapter_workGroup_machines = 2131427334;
			
			// aapt resource value: 0x7F0B0007
			public const int machine_infobar_cell = 2131427335;
			
			// aapt resource value: 0x7F0B0008
			public const int map = 2131427336;
			
			// aapt resource value: 0x7F0B0009
			public const int row_machine_list = 2131427337;
			
			// aapt resource value: 0x7F0B000A
			public const int row_select_machine = 2131427338;
			
			// aapt resource value: 0x7F0B000B
			public const int row_workgroup = 2131427339;
			
			// aapt resource value: 0x7F0B000C
			public const int workGroupDetails_header = 2131427340;
			
			// aapt resource value: 0x7F0B000D
			public const int workgroup_details_add_machines = 2131427341;
			
			// aapt resource value: 0x7F0B000E
			public const int workgroup_list = 2131427342;
			
			static Layout() {
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Layout() {
			}
		}
		
		public partial class Menu {
			
			// aapt resource value: 0x7F0C0000
			public const int menu = 2131492864;
			
			// aapt resource value: 0x7F0C0001
			public const int menu_workgroup = 2131492865;
			
			// aapt resource value: 0x7F0C0002
			public const int navigation_drawer = 2131492866;
			
			// aapt resource value: 0x7F0C0003
			public const int next_settings = 2131492867;
			
			// aapt resource value: 0x7F0C0004
			public const int workgroup_create = 2131492868;
			
			// aapt resource value: 0x7F0C0005
			public const int workgroup_create_new = 2131492869;
			
			// aapt resource value: 0x7F0C0006
			public const int workgroups = 2131492870;
			
			static Menu() {
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Menu() {
			}
		}
		
		public partial class String {
			
			// aapt resource value: 0x7F100000
			public const int CouplerList_Title = 2131755008;
			
			// aapt resource value: 0x7F100001
			public const int CreateWorkingGroup_CreateTitle = 2131755009;
			
			// aapt resource value: 0x7F100002
			public const int CreateWorkingGroup_Creation = 2131755010;
			
			// aapt resource value: 0x7F100003
			public const int CreateWorkingGroup_CreationError = 2131755011;
			
			// aapt resource value: 0x7F100004
			public const int CreateWorkingGroup_CreationMissingMachines = 2131755012;
			
			// aapt resource value: 0x7F100005
			public const int FleetCouplingList_Title = 2131755013;
			
			// aapt resource value: 0x7F100006
			public const int Loading = 2131755014;
			
			// aapt resource value: 0x7F100007
			public const int WorkingGroupSelection_NoInternetAlert = 2131755015;
			
			// aapt resource value: 0x7F100008
			public const int WorkingGroupSelection_Title = 2131755016;
			
			// aapt resource value: 0x7F100009
			public const int alert_network_not_available = 2131755017;
			
			// aapt resource value: 0x7F10000A
			public const int app_name = 2131755018;
			
			// aapt resource value: 0x7F10000B
			public const int close_navigation_drawer = 2131755019;
			
			// aapt resource value: 0x7F10000C
			public const int create = 2131755020;
			
			// aapt resource value: 0x7F10000D
			public const int createWorkgroup_notificationBody = 2131755021;
			
			// aapt resource value: 0x7F10000E
			public const int createWorkgroup_notificationTitle = 2131755022;
			
			// aapt resource value: 0x7F10000F
			public const int create_workgroup = 2131755023;
			
			// aapt resource value: 0x7F100010
			public const int dataPrivacy_title = 2131755024;
			
			// aapt resource value: 0x7F100011
			public const int foreign_equipment = 2131755025;
			
			// aapt resource value: 0x7F100012
			public const int grain_tank_level = 2131755026;
			
			// aapt resource value: 0x7F100013
			public const int imprint_title = 2131755027;
			
			// aapt resource value: 0x7F100014
			public const int login_workingGroupNameRequired = 2131755028;
			
			// aapt resource value: 0x7F100015
			public const int menu_machine_list = 2131755029;
			
			// aapt resource value: 0x7F100016
			public const int menu_map = 2131755030;
			
			// aapt resource value: 0x7F100017
			public const int next = 2131755031;
			
			// aapt resource value: 0x7F100018
			public const int notificationBackgroundService_text = 2131755032;
			
			// aapt resource value: 0x7F100019
			public const int open_navigation_drawer = 2131755033;
			
			// aapt resource value: 0x7F10001A
			public const int own_machines = 2131755034;
			
			// aapt resource value: 0x7F10001B
			public const int permissions_background_service_info = 2131755035;
			
			// aapt resource value: 0x7F10001C
			public const int select_workgroups = 2131755036;
			
			// aapt resource value: 0x7F10001D
			public const int settings_logErrors = 2131755037;
			
			// aapt resource value: 0x7F10001E
			public const int settings_password = 2131755038;
			
			// aapt resource value: 0x7F10001F
			public const int settings_title = 2131755039;
			
			// aapt resource value: 0x7F100020
			public const int settings_username = 2131755040;
			
			// aapt resource value: 0x7F100021
			public const int setup_machine_selection = 2131755041;
			
			// aapt resource value: 0x7F100022
			public const int termsOfUse_title = 2131755042;
			
			// aapt resource value: 0x7F100023
			public const int text_error_message = 2131755043;
			
			// aapt resource value: 0x7F100024
			public const int thirdPartyLicence_title = 2131755044;
			
			// aapt resource value: 0x7F100025
			public const int timeout_main = 2131755045;
			
			// aapt resource value: 0x7F100026
			public const int value_description_offline = 2131755046;
			
			// aapt resource value: 0x7F100027
			public const int value_description_speed = 2131755047;
			
			// aapt resource value: 0x7F100028
			public const int workGroupDetails_confirmDelete = 2131755048;
			
			// aapt resource value: 0x7F100029
			public const int workGroupDetails_delete = 2131755049;
			
			// aapt resource value: 0x7F10002A
			public const int workGroupDetails_errorSave = 2131755050;
			
			// aapt resource value: 0x7F10002B
			public const int workGroupDetails_externalMachines = 2131755051;
			
			// aapt resource value: 0x7F10002C
			public const int workGroupDetails_ownMachines = 2131755052;
			
			// aapt resource value: 0x7F10002D
			public const int workgroupDetails_machinesNotValid = 2131755053;
			
			// aapt resource value: 0x7F10002E
			public const int workgroupDetails_notValid = 2131755054;
			
			// aapt resource value: 0x7F10002F
			public const int workgroups_title = 2131755055;
			
			static String() {
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private String() {
			}
		}
		
		public partial class Styleable {
			
			public static int[] ActionBar;
			
			public static int[] ActionBarLayout;
			
			public static int[] ActionMenuItemView;
			
			public static int[] ActionMenuView;
			
			public static int[] ActionMode;
			
			public static int[] ActivityChooserView;
			
			public static int[] AlertDialog;
			
			public static int[] AnimatedStateListDrawableCompat;
			
			public static int[] AnimatedStateListDrawableItem;
			
			public static int[] AnimatedStateListDrawableTransition;
			
			public static int[] AppBarLayout;
			
			public static int[] AppBarLayoutStates;
			
			public static int[] AppBarLayout_Layout;
			
			public static int[] AppCompatImageView;
			
			public static int[] AppCompatSeekBar;
			
			public static int[] AppCompatTextHelper;
			
			public static int[] AppCompatTextView;
			
			public static int[] AppCompatTheme;
			
			public static int[] BackgroundStyle;
			
			public static int[] BottomAppBar;
			
			public static int[] BottomNavigationView;
			
			public static int[] BottomSheetBehavior_Layout;
			
			public static int[] ButtonBarLayout;
			
			public static int[] CardView;
			
			public static int[] CheckBoxPreference;
			
			public static int[] Chip;
			
			public static int[] ChipGroup;
			
			public static int[] CollapsingToolbarLayout;
			
			public static int[] CollapsingToolbarLayout_Layout;
			
			public static int[] ColorStateListItem;
			
			public static int[] CompoundButton;
			
			public static int[] CoordinatorLayout;
			
			public static int[] CoordinatorLayout_Layout;
			
			public static int[] DesignTheme;
			
			public static int[] DialogPreference;
			
			public static int[] DrawerArrowToggle;
			
			public static int[] FloatingActionButton;
			
			public static int[] FloatingActionButton_Behavior_Layout;
			
			public static int[] FlowLayout;
			
			public static int[] FontFamily;
			
			public static int[] FontFamilyFont;
			
			public static int[] ForegroundLinearLayout;
			
			public static int[] GradientColor;
			
			public static int[] GradientColorItem;
			
			public static int[] LinearLayoutCompat;
			
			public static int[] LinearLayoutCompat_Layout;
			
			public static int[] ListPopupWindow;
			
			public static int[] ListPreference;
			
			public static int[] LoadingImageView;
			
			public static int[] MapAttrs;
			
			public static int[] MaterialButton;
			
			public static int[] MaterialCardView;
			
			public static int[] MaterialComponentsTheme;
			
			public static int[] MenuGroup;
			
			public static int[] MenuItem;
			
			public static int[] MenuView;
			
			public static int[] MultiSelectListPreference;
			
			public static int[] NavigationView;
			
			public static int[] PopupWindow;
			
			public static int[] PopupWindowBackgroundState;
			
			public static int[] Preference;
			
			public static int[] PreferenceFragment;
			
			public static int[] PreferenceFragmentCompat;
			
			public static int[] PreferenceGroup;
			
			public static int[] PreferenceImageView;
			
			public static int[] PreferenceTheme;
			
			public static int[] RecycleListView;
			
			public static int[] RecyclerView;
			
			public static int[] ScrimInsetsFrameLayout;
			
			public static int[] ScrollingViewBehavior_Layout;
			
			public static int[] SearchView;
			
			public static int[] SeekBarPreference;
			
			public static int[] SignInButton;
			
			public static int[] Snackbar;
			
			public static int[] SnackbarLayout;
			
			public static int[] Spinner;
			
			public static int[] StateListDrawable;
			
			public static int[] StateListDrawableItem;
			
			public static int[] SwitchCompat;
			
			public static int[] SwitchPreference;
			
			public static int[] SwitchPreferenceCompat;
			
			public static int[] TabItem;
			
			public static int[] TabLayout;
			
			public static int[] TextAppearance;
			
			public static int[] TextInputLayout;
			
			public static int[] ThemeEnforcement;
			
			public static int[] Toolbar;
			
			public static int[] View;
			
			public static int[] ViewBackgroundHelper;
			
			public static int[] ViewStubCompat;
			
			static Styleable() {
				ActionBar = new int[] {
						2130903094,
						2130903095,
						2130903096,
						2130903201,
						2130903202,
						2130903203,
						2130903204,
						2130903205,
						2130903206,
						2130903220,
						2130903233,
						2130903234,
						2130903247,
						2130903293,
						2130903298,
						2130903303,
						2130903304,
						2130903306,
						2130903319,
						2130903331,
						2130903372,
						2130903388,
						2130903409,
						2130903428,
						2130903429,
						2130903483,
						2130903486,
						2130903562,
						2130903572};
				
				ActionBarLayout = new int[] {
						16842931};
				
				ActionMenuItemView = new int[] {
						16843071};
				
				ActionMenuView = new int[] {
						-1};
				
				ActionMode = new int[] {
						2130903094,
						2130903095,
						2130903181,
						2130903293,
						2130903486,
						2130903572};
				
				ActivityChooserView = new int[] {
						2130903255,
						2130903320};
				
				AlertDialog = new int[] {
						16842994,
						2130903127,
						2130903128,
						2130903362,
						2130903363,
						2130903385,
						2130903458,
						2130903459};
				
				AnimatedStateListDrawableCompat = new int[] {
						16843036,
						16843156,
						16843157,
						16843158,
						16843532,
						16843533};
				
				AnimatedStateListDrawableItem = new int[] {
						16842960,
						16843161};
				
				AnimatedStateListDrawableTransition = new int[] {
						16843161,
						16843849,
						16843850,
						16843851};
				
				AppBarLayout = new int[] {
						16842964,
						16843919,
						16844096,
						2130903247,
						2130903256,
						2130903357};
				
				AppBarLayoutStates = new int[] {
						2130903473,
						2130903474,
						2130903475,
						2130903476};
				
				AppBarLayout_Layout = new int[] {
						2130903355,
						2130903356};
				
				AppCompatImageView = new int[] {
						16843033,
						2130903470,
						2130903560,
						2130903561};
				
				AppCompatSeekBar = new int[] {
						16843074,
						2130903557,
						2130903558,
						2130903559};
				
				AppCompatTextHelper = new int[] {
						16842804,
						16843117,
						16843118,
						16843119,
						16843120,
						16843666,
						16843667};
				
				AppCompatTextView = new int[] {
						16842804,
						2130903089,
						2130903090,
						2130903091,
						2130903092,
						2130903093,
						2130903275,
						2130903278,
						2130903340,
						2130903358,
						2130903525};
				
				AppCompatTheme = new int[] {
						16842839,
						16842926,
						2130903040,
						2130903041,
						2130903042,
						2130903043,
						2130903044,
						2130903045,
						2130903046,
						2130903047,
						2130903048,
						2130903049,
						2130903050,
						2130903051,
						2130903052,
						2130903054,
						2130903055,
						2130903056,
						2130903057,
						2130903058,
						2130903059,
						2130903060,
						2130903061,
						2130903062,
						2130903063,
						2130903064,
						2130903065,
						2130903066,
						2130903067,
						2130903068,
						2130903069,
						2130903070,
						2130903073,
						2130903075,
						2130903076,
						2130903077,
						2130903078,
						2130903088,
						2130903107,
						2130903121,
						2130903122,
						2130903123,
						2130903124,
						2130903125,
						2130903130,
						2130903131,
						2130903149,
						2130903154,
						2130903187,
						2130903188,
						2130903189,
						2130903190,
						2130903191,
						2130903192,
						2130903193,
						2130903194,
						2130903195,
						2130903198,
						2130903213,
						2130903224,
						2130903229,
						2130903230,
						2130903235,
						2130903237,
						2130903240,
						2130903241,
						2130903243,
						2130903244,
						2130903246,
						2130903303,
						2130903318,
						2130903360,
						2130903361,
						2130903364,
						2130903365,
						2130903366,
						2130903367,
						2130903368,
						2130903369,
						2130903370,
						2130903399,
						2130903400,
						2130903401,
						2130903408,
						2130903410,
						2130903432,
						2130903433,
						2130903434,
						2130903435,
						2130903445,
						2130903448,
						2130903450,
						2130903451,
						2130903467,
						2130903468,
						2130903495,
						2130903536,
						2130903537,
						2130903538,
						2130903539,
						2130903541,
						2130903542,
						2130903543,
						2130903544,
						2130903547,
						2130903548,
						2130903574,
						2130903575,
						2130903576,
						2130903577,
						2130903592,
						2130903595,
						2130903596,
						2130903597,
						2130903598,
						2130903599,
						2130903600,
						2130903601,
						2130903602,
						2130903603,
						2130903604};
				
				BackgroundStyle = new int[] {
						16843534,
						2130903450};
				
				BottomAppBar = new int[] {
						2130903097,
						2130903264,
						2130903265,
						2130903266,
						2130903267,
						2130903299};
				
				BottomNavigationView = new int[] {
						2130903247,
						2130903325,
						2130903327,
						2130903329,
						2130903330,
						2130903334,
						2130903335,
						2130903336,
						2130903339,
						2130903383};
				
				BottomSheetBehavior_Layout = new int[] {
						2130903101,
						2130903102,
						2130903104,
						2130903105};
				
				ButtonBarLayout = new int[] {
						2130903082};
				
				CardView = new int[] {
						16843071,
						16843072,
						2130903141,
						2130903142,
						2130903143,
						2130903144,
						2130903145,
						2130903146,
						2130903207,
						2130903208,
						2130903209,
						2130903210,
						2130903211};
				
				CheckBoxPreference = new int[] {
						16843247,
						16843248,
						16843249,
						2130903232,
						2130903489,
						2130903490};
				
				Chip = new int[] {
						16842804,
						16842923,
						16843039,
						16843087,
						16843237,
						2130903151,
						2130903152,
						2130903153,
						2130903155,
						2130903156,
						2130903157,
						2130903159,
						2130903160,
						2130903161,
						2130903162,
						2130903163,
						2130903164,
						2130903169,
						2130903170,
						2130903171,
						2130903174,
						2130903175,
						2130903176,
						2130903177,
						2130903178,
						2130903179,
						2130903180,
						2130903297,
						2130903307,
						2130903312,
						2130903438,
						2130903455,
						2130903549,
						2130903551};
				
				ChipGroup = new int[] {
						2130903150,
						2130903165,
						2130903166,
						2130903167,
						2130903460,
						2130903462};
				
				CollapsingToolbarLayout = new int[] {
						2130903184,
						2130903185,
						2130903212,
						2130903257,
						2130903258,
						2130903259,
						2130903260,
						2130903261,
						2130903262,
						2130903263,
						2130903440,
						2130903442,
						2130903478,
						2130903562,
						2130903563,
						2130903573};
				
				CollapsingToolbarLayout_Layout = new int[] {
						2130903350,
						2130903351};
				
				ColorStateListItem = new int[] {
						16843173,
						16843551,
						2130903083};
				
				CompoundButton = new int[] {
						16843015,
						2130903132,
						2130903133};
				
				CoordinatorLayout = new int[] {
						2130903338,
						2130903477};
				
				CoordinatorLayout_Layout = new int[] {
						16842931,
						2130903347,
						2130903348,
						2130903349,
						2130903352,
						2130903353,
						2130903354};
				
				DesignTheme = new int[] {
						2130903110,
						2130903111};
				
				DialogPreference = new int[] {
						16843250,
						16843251,
						16843252,
						16843253,
						16843254,
						16843255,
						2130903225,
						2130903226,
						2130903227,
						2130903231,
						2130903390,
						2130903411};
				
				DrawerArrowToggle = new int[] {
						2130903086,
						2130903087,
						2130903099,
						2130903186,
						2130903238,
						2130903290,
						2130903466,
						2130903553};
				
				FloatingActionButton = new int[] {
						2130903097,
						2130903098,
						2130903106,
						2130903247,
						2130903268,
						2130903269,
						2130903297,
						2130903305,
						2130903380,
						2130903427,
						2130903438,
						2130903455,
						2130903590};
				
				FloatingActionButton_Behavior_Layout = new int[] {
						2130903100};
				
				FlowLayout = new int[] {
						2130903332,
						2130903359};
				
				FontFamily = new int[] {
						2130903279,
						2130903280,
						2130903281,
						2130903282,
						2130903283,
						2130903284};
				
				FontFamilyFont = new int[] {
						16844082,
						16844083,
						16844095,
						16844143,
						16844144,
						2130903277,
						2130903285,
						2130903286,
						2130903287,
						2130903582};
				
				ForegroundLinearLayout = new int[] {
						16843017,
						16843264,
						2130903288};
				
				GradientColor = new int[] {
						16843165,
						16843166,
						16843169,
						16843170,
						16843171,
						16843172,
						16843265,
						16843275,
						16844048,
						16844049,
						16844050,
						16844051};
				
				GradientColorItem = new int[] {
						16843173,
						16844052};
				
				LinearLayoutCompat = new int[] {
						16842927,
						16842948,
						16843046,
						16843047,
						16843048,
						2130903234,
						2130903236,
						2130903382,
						2130903454};
				
				LinearLayoutCompat_Layout = new int[] {
						16842931,
						16842996,
						16842997,
						16843137};
				
				ListPopupWindow = new int[] {
						16843436,
						16843437};
				
				ListPreference = new int[] {
						16842930,
						16843256,
						2130903251,
						2130903252};
				
				LoadingImageView = new int[] {
						2130903173,
						2130903316,
						2130903317};
				
				MapAttrs = new int[] {
						2130903085,
						2130903134,
						2130903135,
						2130903136,
						2130903137,
						2130903138,
						2130903139,
						2130903140,
						2130903341,
						2130903342,
						2130903343,
						2130903344,
						2130903371,
						2130903374,
						2130903583,
						2130903584,
						2130903585,
						2130903586,
						2130903587,
						2130903588,
						2130903589,
						2130903591,
						2130903606};
				
				MaterialButton = new int[] {
						16843191,
						16843192,
						16843193,
						16843194,
						2130903097,
						2130903098,
						2130903215,
						2130903306,
						2130903308,
						2130903309,
						2130903310,
						2130903313,
						2130903314,
						2130903438,
						2130903479,
						2130903480};
				
				MaterialCardView = new int[] {
						2130903479,
						2130903480};
				
				MaterialComponentsTheme = new int[] {
						2130903110,
						2130903111,
						2130903158,
						2130903168,
						2130903172,
						2130903187,
						2130903188,
						2130903194,
						2130903195,
						2130903197,
						2130903246,
						2130903276,
						2130903375,
						2130903376,
						2130903389,
						2130903441,
						2130903463,
						2130903521,
						2130903526,
						2130903527,
						2130903528,
						2130903529,
						2130903530,
						2130903531,
						2130903532,
						2130903533,
						2130903534,
						2130903535,
						2130903540,
						2130903545,
						2130903546,
						2130903550};
				
				MenuGroup = new int[] {
						16842766,
						16842960,
						16843156,
						16843230,
						16843231,
						16843232};
				
				MenuItem = new int[] {
						16842754,
						16842766,
						16842960,
						16843014,
						16843156,
						16843230,
						16843231,
						16843233,
						16843234,
						16843235,
						16843236,
						16843237,
						16843375,
						2130903053,
						2130903071,
						2130903072,
						2130903084,
						2130903200,
						2130903313,
						2130903314,
						2130903391,
						2130903453,
						2130903578};
				
				MenuView = new int[] {
						16842926,
						16843052,
						16843053,
						16843054,
						16843055,
						16843056,
						16843057,
						2130903426,
						2130903481};
				
				MultiSelectListPreference = new int[] {
						16842930,
						16843256,
						2130903251,
						2130903252};
				
				NavigationView = new int[] {
						16842964,
						16842973,
						16843039,
						2130903247,
						2130903292,
						2130903325,
						2130903326,
						2130903328,
						2130903330,
						2130903333,
						2130903336,
						2130903383};
				
				PopupWindow = new int[] {
						16843126,
						16843465,
						2130903394};
				
				PopupWindowBackgroundState = new int[] {
						2130903472};
				
				Preference = new int[] {
						16842754,
						16842765,
						16842766,
						16842994,
						16843233,
						16843238,
						16843240,
						16843241,
						16843242,
						16843243,
						16843244,
						16843245,
						16843246,
						16843491,
						16844124,
						16844129,
						2130903079,
						2130903081,
						2130903222,
						2130903223,
						2130903248,
						2130903289,
						2130903306,
						2130903311,
						2130903324,
						2130903337,
						2130903345,
						2130903392,
						2130903407,
						2130903449,
						2130903452,
						2130903461,
						2130903488,
						2130903562,
						2130903594};
				
				PreferenceFragment = new int[] {
						16842994,
						16843049,
						16843050,
						2130903080};
				
				PreferenceFragmentCompat = new int[] {
						16842994,
						16843049,
						16843050,
						2130903080};
				
				PreferenceGroup = new int[] {
						16843239,
						2130903321,
						2130903393};
				
				PreferenceImageView = new int[] {
						16843039,
						16843040,
						2130903379,
						2130903381};
				
				PreferenceTheme = new int[] {
						2130903148,
						2130903228,
						2130903242,
						2130903245,
						2130903412,
						2130903413,
						2130903414,
						2130903415,
						2130903416,
						2130903417,
						2130903418,
						2130903419,
						2130903420,
						2130903421,
						2130903422,
						2130903423,
						2130903424,
						2130903425,
						2130903437,
						2130903447,
						2130903493,
						2130903494,
						2130903605};
				
				RecycleListView = new int[] {
						2130903395,
						2130903398};
				
				RecyclerView = new int[] {
						16842948,
						16842993,
						2130903270,
						2130903271,
						2130903272,
						2130903273,
						2130903274,
						2130903346,
						2130903436,
						2130903465,
						2130903471};
				
				ScrimInsetsFrameLayout = new int[] {
						2130903322};
				
				ScrollingViewBehavior_Layout = new int[] {
						2130903103};
				
				SearchView = new int[] {
						16842970,
						16843039,
						16843296,
						16843364,
						2130903174,
						2130903199,
						2130903221,
						2130903291,
						2130903315,
						2130903345,
						2130903430,
						2130903431,
						2130903443,
						2130903444,
						2130903482,
						2130903487,
						2130903593};
				
				SeekBarPreference = new int[] {
						16842994,
						16843062,
						2130903074,
						2130903384,
						2130903446,
						2130903456};
				
				SignInButton = new int[] {
						2130903129,
						2130903196,
						2130903439};
				
				Snackbar = new int[] {
						2130903463,
						2130903464};
				
				SnackbarLayout = new int[] {
						16843039,
						2130903247,
						2130903377};
				
				Spinner = new int[] {
						16842930,
						16843126,
						16843131,
						16843362,
						2130903409};
				
				StateListDrawable = new int[] {
						16843036,
						16843156,
						16843157,
						16843158,
						16843532,
						16843533};
				
				StateListDrawableItem = new int[] {
						16843161};
				
				SwitchCompat = new int[] {
						16843044,
						16843045,
						16843074,
						2130903457,
						2130903469,
						2130903491,
						2130903492,
						2130903496,
						2130903554,
						2130903555,
						2130903556,
						2130903579,
						2130903580,
						2130903581};
				
				SwitchPreference = new int[] {
						16843247,
						16843248,
						16843249,
						16843627,
						16843628,
						2130903232,
						2130903489,
						2130903490,
						2130903497,
						2130903498};
				
				SwitchPreferenceCompat = new int[] {
						16843247,
						16843248,
						16843249,
						16843627,
						16843628,
						2130903232,
						2130903489,
						2130903490,
						2130903497,
						2130903498};
				
				TabItem = new int[] {
						16842754,
						16842994,
						16843087};
				
				TabLayout = new int[] {
						2130903499,
						2130903500,
						2130903501,
						2130903502,
						2130903503,
						2130903504,
						2130903505,
						2130903506,
						2130903507,
						2130903508,
						2130903509,
						2130903510,
						2130903511,
						2130903512,
						2130903513,
						2130903514,
						2130903515,
						2130903516,
						2130903517,
						2130903518,
						2130903519,
						2130903520,
						2130903522,
						2130903523,
						2130903524};
				
				TextAppearance = new int[] {
						16842901,
						16842902,
						16842903,
						16842904,
						16842906,
						16842907,
						16843105,
						16843106,
						16843107,
						16843108,
						16843692,
						2130903278,
						2130903525};
				
				TextInputLayout = new int[] {
						16842906,
						16843088,
						2130903112,
						2130903113,
						2130903114,
						2130903115,
						2130903116,
						2130903117,
						2130903118,
						2130903119,
						2130903120,
						2130903216,
						2130903217,
						2130903218,
						2130903219,
						2130903253,
						2130903254,
						2130903294,
						2130903295,
						2130903296,
						2130903300,
						2130903301,
						2130903302,
						2130903402,
						2130903403,
						2130903404,
						2130903405,
						2130903406};
				
				ThemeEnforcement = new int[] {
						16842804,
						2130903249,
						2130903250};
				
				Toolbar = new int[] {
						16842927,
						16843072,
						2130903126,
						2130903182,
						2130903183,
						2130903201,
						2130903202,
						2130903203,
						2130903204,
						2130903205,
						2130903206,
						2130903372,
						2130903373,
						2130903378,
						2130903386,
						2130903387,
						2130903409,
						2130903483,
						2130903484,
						2130903485,
						2130903562,
						2130903564,
						2130903565,
						2130903566,
						2130903567,
						2130903568,
						2130903569,
						2130903570,
						2130903571};
				
				View = new int[] {
						16842752,
						16842970,
						2130903396,
						2130903397,
						2130903552};
				
				ViewBackgroundHelper = new int[] {
						16842964,
						2130903097,
						2130903098};
				
				ViewStubCompat = new int[] {
						16842960,
						16842994,
						16842995};
				
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Styleable() {
			}
		}
		
		public class Xml {
			
			// aapt resource value: 0x7F110000
			public const int prefs = 2131820544;
			
			static Xml() {
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Xml() {
			}
		}
	}
}
#pragma warning restore 1591
