/*
 * Describes where each field of a device generation sits, as {start offset, length in bytes} pairs
 * covering a memory image and a register run. The constructor first gives every Region field a
 * fresh {0, 0} array. It then picks at most one loader from the firmware number and a revision
 * ceiling, and that loader fills only the regions the generation has; the ref flag reports whether
 * a loader ran. The named properties map the names the device classes use onto these region
 * arrays, so many names return the same array instance. A few getters choose between two regions
 * by testing whether another region's length is zero. A region left at {0, 0} marks a field the
 * map lacks, and callers detect that through element [1].
 */
using System.Windows.Forms;
using FTD2XX_NET;

namespace Devices
{
    /// <summary>
    /// Every pair is fixed by the loader that ran in the constructor. Nothing in the class
    /// recomputes the pairs later, so a profile only reflects the firmware and revision it was
    /// built with.
    /// </summary>
    class FirmwareProfile
    {
        /// <summary>
        /// Backing store of the Firmware property. The constructor's firmware parameter picks the
        /// loader but is not copied here, so this field reads 0 until a caller uses the setter.
        /// </summary>
        private byte firmware;
        /// <summary>
        /// Backing store of the Revision property. Like firmware, it is written only through the
        /// setter and not by the constructor.
        /// </summary>
        private byte revision;
        /// <summary>
        /// Every region is a two-element pair: [0] is the start offset and [1] the length in bytes,
        /// as the loaders set them. The readonly modifier fixes only the array reference. A caller
        /// that writes [0] or [1] therefore changes the pair for every named getter that returns
        /// this region.
        /// </summary>
        internal readonly uint[] Region001;
        internal readonly uint[] Region002;
        internal readonly uint[] Region003;
        internal readonly uint[] Region004;
        internal readonly uint[] Region005;
        internal readonly uint[] Region006;
        internal readonly uint[] Region007;
        internal readonly uint[] Region008;
        internal readonly uint[] Region009;
        internal readonly uint[] Region010;
        internal readonly uint[] Region011;
        internal readonly uint[] Region012;
        internal readonly uint[] Region013;
        internal readonly uint[] Region014;
        internal readonly uint[] Region015;
        internal readonly uint[] Region016;
        internal readonly uint[] Region017;
        internal readonly uint[] Region018;
        internal readonly uint[] Region019;
        internal readonly uint[] Region020;
        internal readonly uint[] Region021;
        internal readonly uint[] Region022;
        internal readonly uint[] Region023;
        internal readonly uint[] Region024;
        internal readonly uint[] Region025;
        internal readonly uint[] Region026;
        internal readonly uint[] Region027;
        internal readonly uint[] Region028;
        internal readonly uint[] Region029;
        internal readonly uint[] Region030;
        internal readonly uint[] Region031;
        internal readonly uint[] Region032;
        internal readonly uint[] Region033;
        internal readonly uint[] Region034;
        internal readonly uint[] Region035;
        internal readonly uint[] Region036;
        internal readonly uint[] Region037;
        internal readonly uint[] Region038;
        internal readonly uint[] Region039;
        internal readonly uint[] Region040;
        internal readonly uint[] Region041;
        internal readonly uint[] Region042;
        internal readonly uint[] Region043;
        internal readonly uint[] Region044;
        /// <summary>
        /// Region045 is set as a 2-byte word by four loaders: {14, 2} for firmware 3 and 5, {54, 2}
        /// in the extended map and {136, 2} for firmware 4. Firmware 5 also maps its two bytes one
        /// at a time, as Region313 {14, 1} and Region314 {15, 1}.
        /// </summary>
        internal readonly uint[] Region045;
        internal readonly uint[] Region046;
        internal readonly uint[] Region047;
        internal readonly uint[] Region048;
        internal readonly uint[] Region049;
        /// <summary>
        /// Point table length by loader: 40 bytes at 131 (firmware 1), 36 at 131 (3), 40 at 134
        /// (5), 52 at 454 (9 and 11), 60 at 534 (extended) and 36 at 70 (4). Firmware 2 leaves it
        /// {0, 0}.
        /// </summary>
        internal readonly uint[] Region050;
        internal readonly uint[] Region051;
        internal readonly uint[] Region052;
        internal readonly uint[] Region053;
        internal readonly uint[] Region054;
        internal readonly uint[] Region055;
        internal readonly uint[] Region056;
        internal readonly uint[] Region057;
        internal readonly uint[] Region058;
        internal readonly uint[] Region059;
        internal readonly uint[] Region060;
        internal readonly uint[] Region061;
        internal readonly uint[] Region062;
        internal readonly uint[] Region063;
        internal readonly uint[] Region064;
        internal readonly uint[] Region065;
        internal readonly uint[] Region066;
        internal readonly uint[] Region067;
        internal readonly uint[] Region068;
        internal readonly uint[] Region069;
        internal readonly uint[] Region070;
        internal readonly uint[] Region071;
        internal readonly uint[] Region072;
        internal readonly uint[] Region073;
        internal readonly uint[] Region074;
        internal readonly uint[] Region075;
        /// <summary>
        /// Every loader except LoadFirmware2Map sets this date word: {190, 2} for firmware 1, 3 and
        /// 5, {510, 2} for 9 and 11, {531, 2} extended and {67, 2} for firmware 4.
        /// CalibrationDateAddress uses its zero length to recognise firmware 2 and falls back to
        /// Region290.
        /// </summary>
        internal readonly uint[] Region076;
        internal readonly uint[] Region077;
        internal readonly uint[] Region078;
        internal readonly uint[] Region079;
        internal readonly uint[] Region080;
        internal readonly uint[] Region081;
        internal readonly uint[] Region082;
        internal readonly uint[] Region083;
        internal readonly uint[] Region084;
        internal readonly uint[] Region085;
        internal readonly uint[] Region086;
        internal readonly uint[] Region087;
        internal readonly uint[] Region088;
        internal readonly uint[] Region089;
        /// <summary>
        /// Region090 is {456, 8} for firmware 5, {1024, 20} for 9 and 10, {768, 6} for 11 and
        /// {1000, 8} in the extended map. Its length is the record size wherever Region154 is not
        /// set.
        /// </summary>
        internal readonly uint[] Region090;
        internal readonly uint[] Region091;
        internal readonly uint[] Region092;
        internal readonly uint[] Region093;
        internal readonly uint[] Region094;
        internal readonly uint[] Region095;
        internal readonly uint[] Region096;
        /// <summary>
        /// Every loader sets this pair. It is {31, 1} everywhere except firmware 1 with variant 0
        /// or 1, where it becomes the 2-byte field {30, 2}.
        /// </summary>
        internal readonly uint[] Region097;
        internal readonly uint[] Region098;
        internal readonly uint[] Region099;
        internal readonly uint[] Region100;
        internal readonly uint[] Region101;
        internal readonly uint[] Region102;
        internal readonly uint[] Region103;
        internal readonly uint[] Region104;
        internal readonly uint[] Region105;
        internal readonly uint[] Region106;
        internal readonly uint[] Region107;
        internal readonly uint[] Region108;
        internal readonly uint[] Region109;
        internal readonly uint[] Region110;
        /// <summary>
        /// Region111 is {790, 1} for firmware 9 and 10 and {522, 2} for firmware 11, and it is
        /// unset elsewhere. It is the fallback Alarm1Control returns when Region001 has no length.
        /// </summary>
        internal readonly uint[] Region111;
        internal readonly uint[] Region112;
        internal readonly uint[] Region113;
        internal readonly uint[] Region114;
        internal readonly uint[] Region115;
        internal readonly uint[] Region116;
        internal readonly uint[] Region117;
        internal readonly uint[] Region118;
        internal readonly uint[] Region119;
        internal readonly uint[] Region120;
        internal readonly uint[] Region121;
        internal readonly uint[] Region122;
        internal readonly uint[] Region123;
        internal readonly uint[] Region124;
        internal readonly uint[] Region125;
        internal readonly uint[] Region126;
        internal readonly uint[] Region127;
        internal readonly uint[] Region128;
        internal readonly uint[] Region129;
        internal readonly uint[] Region130;
        internal readonly uint[] Region131;
        internal readonly uint[] Region132;
        internal readonly uint[] Region133;
        internal readonly uint[] Region134;
        internal readonly uint[] Region135;
        internal readonly uint[] Region136;
        internal readonly uint[] Region137;
        internal readonly uint[] Region138;
        internal readonly uint[] Region139;
        internal readonly uint[] Region140;
        internal readonly uint[] Region141;
        /// <summary>
        /// Region142 is {21, 10} in every map except firmware 1 with variant below 2, where it is
        /// {21, 9}. Either way the channel id follows at 30 or 31.
        /// </summary>
        internal readonly uint[] Region142;
        internal readonly uint[] Region143;
        internal readonly uint[] Region144;
        internal readonly uint[] Region145;
        internal readonly uint[] Region146;
        internal readonly uint[] Region147;
        internal readonly uint[] Region148;
        internal readonly uint[] Region149;
        internal readonly uint[] Region150;
        internal readonly uint[] Region151;
        internal readonly uint[] Region152;
        internal readonly uint[] Region153;
        /// <summary>
        /// This is the only pair whose length depends on an argument. LoadExtendedMap sets {0, 4}
        /// for level 12 and {0, 2} for other levels. Firmware 9, 10 and 11 never set it, so it
        /// stays {0, 0} there and record sizes come from Region090[1].
        /// </summary>
        internal readonly uint[] Region154;
        internal readonly uint[] Region155;
        internal readonly uint[] Region156;
        internal readonly uint[] Region157;
        internal readonly uint[] Region158;
        internal readonly uint[] Region159;
        internal readonly uint[] Region160;
        internal readonly uint[] Region161;
        internal readonly uint[] Region162;
        internal readonly uint[] Region163;
        internal readonly uint[] Region164;
        internal readonly uint[] Region165;
        internal readonly uint[] Region166;
        internal readonly uint[] Region167;
        internal readonly uint[] Region168;
        internal readonly uint[] Region169;
        internal readonly uint[] Region170;
        internal readonly uint[] Region171;
        internal readonly uint[] Region172;
        internal readonly uint[] Region173;
        internal readonly uint[] Region174;
        internal readonly uint[] Region175;
        internal readonly uint[] Region176;
        internal readonly uint[] Region177;
        internal readonly uint[] Region178;
        internal readonly uint[] Region179;
        internal readonly uint[] Region180;
        internal readonly uint[] Region181;
        internal readonly uint[] Region182;
        internal readonly uint[] Region183;
        internal readonly uint[] Region184;
        internal readonly uint[] Region185;
        internal readonly uint[] Region186;
        internal readonly uint[] Region187;
        internal readonly uint[] Region188;
        internal readonly uint[] Region189;
        internal readonly uint[] Region190;
        internal readonly uint[] Region191;
        /// <summary>
        /// Region192 is the calibration header byte, directly before the points: 130 (firmware 1
        /// and 3), 133 (5), 453 (9 and 11), 533 (extended) and 69 (4). Firmware 2 leaves it {0, 0}.
        /// </summary>
        internal readonly uint[] Region192;
        internal readonly uint[] Region193;
        internal readonly uint[] Region194;
        internal readonly uint[] Region195;
        internal readonly uint[] Region196;
        /// <summary>
        /// Region197 is set only by LoadFirmware4Map. It ends as {32, 2} because that method's
        /// second assignment to it follows the first.
        /// </summary>
        internal readonly uint[] Region197;
        internal readonly uint[] Region198;
        internal readonly uint[] Region199;
        internal readonly uint[] Region200;
        internal readonly uint[] Region201;
        internal readonly uint[] Region202;
        internal readonly uint[] Region203;
        internal readonly uint[] Region204;
        internal readonly uint[] Region205;
        internal readonly uint[] Region206;
        internal readonly uint[] Region207;
        internal readonly uint[] Region208;
        internal readonly uint[] Region209;
        internal readonly uint[] Region210;
        internal readonly uint[] Region211;
        internal readonly uint[] Region212;
        internal readonly uint[] Region213;
        internal readonly uint[] Region214;
        internal readonly uint[] Region215;
        /// <summary>
        /// Region216 is {800, 1} for firmware 9, {544, 1} for 11, {32, 2} in the extended map and
        /// {14, 2} for firmware 4. Firmware 1, 2, 3 and 5 leave it {0, 0}.
        /// </summary>
        internal readonly uint[] Region216;
        internal readonly uint[] Region217;
        internal readonly uint[] Region218;
        internal readonly uint[] Region219;
        internal readonly uint[] Region220;
        internal readonly uint[] Region221;
        internal readonly uint[] Region222;
        internal readonly uint[] Region223;
        internal readonly uint[] Region224;
        internal readonly uint[] Region225;
        internal readonly uint[] Region226;
        internal readonly uint[] Region227;
        internal readonly uint[] Region228;
        internal readonly uint[] Region229;
        internal readonly uint[] Region230;
        internal readonly uint[] Region231;
        internal readonly uint[] Region232;
        internal readonly uint[] Region233;
        internal readonly uint[] Region234;
        internal readonly uint[] Region235;
        internal readonly uint[] Region236;
        internal readonly uint[] Region237;
        internal readonly uint[] Region238;
        internal readonly uint[] Region239;
        /// <summary>
        /// Region240 is the only region that firmware 247 writes ({24, 1}). Its start differs
        /// across maps: 204 for firmware 3, 234 for 5, 151 for 9 to 11, 32 for 4, and
        /// AlertSettingsMapper.HeaderLength in the extended map. Firmware 1 and 2 leave it {0, 0}.
        /// </summary>
        internal readonly uint[] Region240;
        internal readonly uint[] Region241;
        internal readonly uint[] Region242;
        internal readonly uint[] Region243;
        internal readonly uint[] Region244;
        /// <summary>
        /// Region245 is {16, 4} for firmware 1, 2, 3 and 5 only. The extended, firmware 4, 9 and 11
        /// maps leave it {0, 0}, which is why StartTimeAddress falls back to Region274 for them.
        /// </summary>
        internal readonly uint[] Region245;
        internal readonly uint[] Region246;
        internal readonly uint[] Region247;
        internal readonly uint[] Region248;
        internal readonly uint[] Region249;
        internal readonly uint[] Region250;
        internal readonly uint[] Region251;
        internal readonly uint[] Region252;
        internal readonly uint[] Region253;
        internal readonly uint[] Region254;
        internal readonly uint[] Region255;
        internal readonly uint[] Region256;
        internal readonly uint[] Region257;
        internal readonly uint[] Region258;
        internal readonly uint[] Region259;
        internal readonly uint[] Region260;
        internal readonly uint[] Region261;
        internal readonly uint[] Region262;
        internal readonly uint[] Region263;
        internal readonly uint[] Region264;
        internal readonly uint[] Region265;
        internal readonly uint[] Region266;
        internal readonly uint[] Region267;
        internal readonly uint[] Region268;
        internal readonly uint[] Region269;
        internal readonly uint[] Region270;
        internal readonly uint[] Region271;
        internal readonly uint[] Region272;
        internal readonly uint[] Region273;
        /// <summary>
        /// Region274 is the start time: 4 bytes at 49 for firmware 1, 2, 3 and 5, 6 bytes at 202 in
        /// the extended map, and 4 bytes at 14 for firmware 4. Firmware 9 and 11 leave it {0, 0},
        /// so StartTimeAddress returns {0, 0} there.
        /// </summary>
        internal readonly uint[] Region274;
        internal readonly uint[] Region275;
        internal readonly uint[] Region276;
        internal readonly uint[] Region277;
        internal readonly uint[] Region278;
        internal readonly uint[] Region279;
        internal readonly uint[] Region280;
        internal readonly uint[] Region281;
        /// <summary>
        /// Region282 is {128, 2} for firmware 1, 3 and 5, {193, 2} for 2, {448, 2} for 9 and 11,
        /// {638, 2} extended and {126, 2} for 4. StartCommandAddress returns it for every map
        /// except firmware 11.
        /// </summary>
        internal readonly uint[] Region282;
        internal readonly uint[] Region283;
        internal readonly uint[] Region284;
        internal readonly uint[] Region285;
        internal readonly uint[] Region286;
        internal readonly uint[] Region287;
        internal readonly uint[] Region288;
        internal readonly uint[] Region289;
        /// <summary>
        /// Region290 is set only for firmware 2, as {131, 2}. HumCalStart, TempCalDate and the
        /// firmware 2 branch of CalibrationDateAddress all return this same array.
        /// </summary>
        internal readonly uint[] Region290;
        internal readonly uint[] Region291;
        internal readonly uint[] Region292;
        internal readonly uint[] Region293;
        internal readonly uint[] Region294;
        internal readonly uint[] Region295;
        internal readonly uint[] Region296;
        internal readonly uint[] Region297;
        internal readonly uint[] Region298;
        internal readonly uint[] Region299;
        internal readonly uint[] Region300;
        internal readonly uint[] Region301;
        internal readonly uint[] Region302;
        internal readonly uint[] Region303;
        internal readonly uint[] Region304;
        internal readonly uint[] Region305;
        internal readonly uint[] Region306;
        internal readonly uint[] Region307;
        internal readonly uint[] Region308;
        internal readonly uint[] Region309;
        internal readonly uint[] Region310;
        internal readonly uint[] Region311;
        internal readonly uint[] Region312;
        /// <summary>
        /// Region313 is set only by LoadFirmware5Map ({14, 1}), so DaControlHighOffset,
        /// DAControlHighRange and DAControl2Address read {0, 0} for every other generation.
        /// </summary>
        internal readonly uint[] Region313;
        internal readonly uint[] Region314;
        /// <summary>
        /// Region315 is the config checksum word: {126, 2} for firmware 1, 2, 3 and 5, {894, 2} for
        /// 9, {638, 2} for 11, {526, 2} extended and {254, 2} for 4.
        /// </summary>
        internal readonly uint[] Region315;
        internal readonly uint[] Region316;
        internal readonly uint[] Region317;
        internal readonly uint[] Region318;
        internal readonly uint[] Region319;
        internal readonly uint[] Region320;
        internal readonly uint[] Region321;
        /// <summary>
        /// Only LoadFirmware11Map sets Region322, as {7344, 4}. StartCommandAddress therefore uses
        /// its length as the firmware 11 test. With it set, that getter returns Region048 {450, 2};
        /// otherwise it returns Region282, for example {128, 2} for firmware 5.
        /// </summary>
        internal readonly uint[] Region322;
        internal readonly uint[] Region323;
        internal readonly uint[] Region324;
        internal readonly uint[] Region325;
        internal readonly uint[] Region326;
        internal readonly uint[] Region327;
        internal readonly uint[] Region328;
        internal readonly uint[] Region329;
        internal readonly uint[] Region330;
        internal readonly uint[] Region331;
        internal readonly uint[] Region332;
        internal readonly uint[] Region333;
        internal readonly uint[] Region334;
        internal readonly uint[] Region335;
        internal readonly uint[] Region336;
        internal readonly uint[] Region337;
        internal readonly uint[] Region338;
        internal readonly uint[] Region339;
        internal readonly uint[] Region340;
        /// <summary>
        /// Plain read and write of the firmware field. Nothing in this class reads the property,
        /// and the value chosen by the constructor does not pass through it.
        /// </summary>
        internal byte Firmware
        {
            get
            {
                return this.firmware;
            }
            set
            {
                this.firmware = value;
            }
        }
        /// <summary>
        /// Plain read and write of the revision field, which is kept apart from the revision the
        /// constructor used to pick the loader.
        /// </summary>
        internal byte Revision
        {
            get
            {
                return this.revision;
            }
            set
            {
                this.revision = value;
            }
        }
        #region Named map entries
        // The names under which the device classes read the map, each returning the region that
        // the loaders set for it, grouped by the class that uses it. Where one name serves
        // generations whose loaders set different regions, the getter picks by which region the
        // loaded map sets. A name that no loader sets for any generation that uses it keeps a
        // {0, 0} array of its own, as a field the map lacks.
        // AlertSettingsMapper.AlertWrite.cs and AlertSettingsMapper.AlertRead.cs (firmware 6, 7, 8 and 12)
        // Alert groups of LoadExtendedMap: Region001 to Region022 hold six control, delay and
        // threshold groups of the main sensor (1 + 1 + 2 bytes below level 5, 1 + 2 + 2 from level
        // 5); only the higher layout sets the fifth and sixth groups, so a zero sixth control
        // address marks the two-alert layout. Region023 to Region044 repeat them for the second
        // sensor from 1249.
        internal uint[] AlertControlAddr1 { get { return this.Region001; } }
        /// <summary>
        /// Alert group starts step by 4 bytes below level 5 (controls at 257, 261, 265, 269) and by
        /// 5 bytes from level 5 (257, 262, 267, 272, 277, 282). So this second control is {261, 1}
        /// or {262, 1} in the extended map, {61, 1} for firmware 5 and {169, 1} for firmware 4.
        /// </summary>
        internal uint[] AlertControlAddr2 { get { return this.Region005; } }
        internal uint[] AlertControlAddr3 { get { return this.Region009; } }
        internal uint[] AlertControlAddr4 { get { return this.Region013; } }
        /// <summary>
        /// Region017 to Region022 are set only on the level 5 and higher branch of LoadExtendedMap.
        /// Below that level, and for every other loader, the fifth and sixth groups read {0, 0}.
        /// </summary>
        internal uint[] AlertControlAddr5 { get { return this.Region017; } }
        internal uint[] AlertControlAddr6 { get { return this.Region020; } }
        /// <summary>
        /// Delays are 1 byte below level 5 ({258, 1}) and 2 bytes from level 5 ({258, 2}). A writer
        /// must take the width from [1] rather than assume one layout.
        /// </summary>
        internal uint[] AlertDelayAddr1 { get { return this.Region002; } }
        internal uint[] AlertDelayAddr2 { get { return this.Region006; } }
        internal uint[] AlertDelayAddr3 { get { return this.Region010; } }
        internal uint[] AlertDelayAddr4 { get { return this.Region014; } }
        internal uint[] AlertDelayAddr5 { get { return this.Region018; } }
        internal uint[] AlertDelayAddr6 { get { return this.Region021; } }
        /// <summary>
        /// Thresholds are 2 bytes in every layout: {259, 2} below level 5, {260, 2} from level 5,
        /// {59, 2} for firmware 5 and {167, 2} for firmware 4.
        /// </summary>
        internal uint[] AlertThresholdAddr1 { get { return this.Region003; } }
        internal uint[] AlertThresholdAddr2 { get { return this.Region007; } }
        internal uint[] AlertThresholdAddr3 { get { return this.Region011; } }
        internal uint[] AlertThresholdAddr4 { get { return this.Region015; } }
        internal uint[] AlertThresholdAddr5 { get { return this.Region019; } }
        internal uint[] AlertThresholdAddr6 { get { return this.Region022; } }
        /// <summary>
        /// Only LoadExtendedMap sets Region023 to Region044, with the same 1 + 2 + 2 stride at
        /// every level: control 1249, delay 1250, threshold 1252, then 1254, 1255, 1257 and so on,
        /// up to Region044 at 1277. Every other loader leaves them {0, 0}.
        /// </summary>
        internal uint[] Sensor2AlertControlAddr1 { get { return this.Region023; } }
        internal uint[] Sensor2AlertControlAddr2 { get { return this.Region027; } }
        internal uint[] Sensor2AlertControlAddr3 { get { return this.Region031; } }
        internal uint[] Sensor2AlertControlAddr4 { get { return this.Region035; } }
        internal uint[] Sensor2AlertControlAddr5 { get { return this.Region039; } }
        internal uint[] Sensor2AlertControlAddr6 { get { return this.Region042; } }
        internal uint[] Sensor2AlertDelayAddr1 { get { return this.Region024; } }
        internal uint[] Sensor2AlertDelayAddr2 { get { return this.Region028; } }
        internal uint[] Sensor2AlertDelayAddr3 { get { return this.Region032; } }
        internal uint[] Sensor2AlertDelayAddr4 { get { return this.Region036; } }
        internal uint[] Sensor2AlertDelayAddr5 { get { return this.Region040; } }
        internal uint[] Sensor2AlertDelayAddr6 { get { return this.Region043; } }
        internal uint[] Sensor2AlertThresholdAddr1 { get { return this.Region025; } }
        internal uint[] Sensor2AlertThresholdAddr2 { get { return this.Region029; } }
        internal uint[] Sensor2AlertThresholdAddr3 { get { return this.Region033; } }
        internal uint[] Sensor2AlertThresholdAddr4 { get { return this.Region037; } }
        internal uint[] Sensor2AlertThresholdAddr5 { get { return this.Region041; } }
        internal uint[] Sensor2AlertThresholdAddr6 { get { return this.Region044; } }
        /// <summary>
        /// These are a second set of names, numbered from 0, for the same arrays as
        /// AlertControlAddr1 to AlertThresholdAddr6. Each pair of names returns one array instance,
        /// so a write through either name is seen by both.
        /// </summary>
        internal uint[] AlertControlAddress0 { get { return this.Region001; } }
        internal uint[] AlertControlAddress1 { get { return this.Region005; } }
        internal uint[] AlertControlAddress2 { get { return this.Region009; } }
        internal uint[] AlertControlAddress3 { get { return this.Region013; } }
        internal uint[] AlertControlAddress4 { get { return this.Region017; } }
        internal uint[] AlertControlAddress5 { get { return this.Region020; } }
        internal uint[] AlertDelayAddress0 { get { return this.Region002; } }
        internal uint[] AlertDelayAddress1 { get { return this.Region006; } }
        internal uint[] AlertDelayAddress2 { get { return this.Region010; } }
        internal uint[] AlertDelayAddress3 { get { return this.Region014; } }
        internal uint[] AlertDelayAddress4 { get { return this.Region018; } }
        internal uint[] AlertDelayAddress5 { get { return this.Region021; } }
        internal uint[] AlertThresholdAddress0 { get { return this.Region003; } }
        internal uint[] AlertThresholdAddress1 { get { return this.Region007; } }
        internal uint[] AlertThresholdAddress2 { get { return this.Region011; } }
        internal uint[] AlertThresholdAddress3 { get { return this.Region015; } }
        internal uint[] AlertThresholdAddress4 { get { return this.Region019; } }
        internal uint[] AlertThresholdAddress5 { get { return this.Region022; } }
        /// <summary>
        /// These alias the Sensor2 names above. For example, AlertControl2Address0 is the same
        /// array as Sensor2AlertControlAddr1, {1249, 1} in the extended map.
        /// </summary>
        internal uint[] AlertControl2Address0 { get { return this.Region023; } }
        internal uint[] AlertControl2Address1 { get { return this.Region027; } }
        internal uint[] AlertControl2Address2 { get { return this.Region031; } }
        internal uint[] AlertControl2Address3 { get { return this.Region035; } }
        internal uint[] AlertControl2Address4 { get { return this.Region039; } }
        internal uint[] AlertControl2Address5 { get { return this.Region042; } }
        internal uint[] AlertDelay2Address0 { get { return this.Region024; } }
        internal uint[] AlertDelay2Address1 { get { return this.Region028; } }
        internal uint[] AlertDelay2Address2 { get { return this.Region032; } }
        internal uint[] AlertDelay2Address3 { get { return this.Region036; } }
        internal uint[] AlertDelay2Address4 { get { return this.Region040; } }
        internal uint[] AlertDelay2Address5 { get { return this.Region043; } }
        internal uint[] AlertThreshold2Address0 { get { return this.Region025; } }
        internal uint[] AlertThreshold2Address1 { get { return this.Region029; } }
        internal uint[] AlertThreshold2Address2 { get { return this.Region033; } }
        internal uint[] AlertThreshold2Address3 { get { return this.Region037; } }
        internal uint[] AlertThreshold2Address4 { get { return this.Region041; } }
        internal uint[] AlertThreshold2Address5 { get { return this.Region044; } }
        // StopLogging writes the status bits back to byte 8 of the register run (Region236 at 8
        // in LoadExtendedMap); the second write, firmware 7 and up only, goes to the register
        // only that map sets (Region243 at 32).
        internal uint[] MiscSettingAddr { get { return this.Region236; } }
        /// <summary>
        /// Region243 is {32, 1} only in the extended map. Every other loader leaves it {0, 0}, so
        /// this name has no target outside firmware 6, 7, 8 and 12. MiscSettingAddr above is {8, 6}
        /// there, {312, 4} for firmware 9 and 10 and {322, 4} for 11.
        /// </summary>
        internal uint[] Str_Addr { get { return this.Region243; } }

        // UsricDevice.cs (firmware 4)
        // Firmware 4 groups are 1 + 2 + 2 + 2 bytes from 162: control, delay, then Region004 (the
        // raw ADC word, used only here) before the threshold.
        internal uint[] AlertControl1Register { get { return this.Region001; } }
        /// <summary>
        /// In the firmware 4 map the groups step by 7 bytes: controls at 162, 169, 176, 183; delays
        /// at 163, 170, 177, 184; raw words at 165, 172, 179, 186; thresholds at 167, 174, 181,
        /// 188. For example, AlertControl2Register is {169, 1}.
        /// </summary>
        internal uint[] AlertControl2Register { get { return this.Region005; } }
        internal uint[] AlertControl3Register { get { return this.Region009; } }
        internal uint[] AlertControl4Register { get { return this.Region013; } }
        internal uint[] AlertDelay1Register { get { return this.Region002; } }
        internal uint[] AlertDelay2Register { get { return this.Region006; } }
        internal uint[] AlertDelay3Register { get { return this.Region010; } }
        internal uint[] AlertDelay4Register { get { return this.Region014; } }
        /// <summary>
        /// Region004, Region008, Region012 and Region016 are set only by LoadFirmware4Map, starting
        /// with {165, 2} and then every 7 bytes. These names therefore read {0, 0} for every other
        /// generation.
        /// </summary>
        internal uint[] AlertRaw1Register { get { return this.Region004; } }
        internal uint[] AlertRaw2Register { get { return this.Region008; } }
        internal uint[] AlertRaw3Register { get { return this.Region012; } }
        internal uint[] AlertRaw4Register { get { return this.Region016; } }
        /// <summary>
        /// These are the same arrays as AlertThresholdAddr1 to 4. Outside firmware 4 they return
        /// the extended-map or firmware 5 thresholds instead.
        /// </summary>
        internal uint[] AlertThreshold1Register { get { return this.Region003; } }
        internal uint[] AlertThreshold2Register { get { return this.Region007; } }
        internal uint[] AlertThreshold3Register { get { return this.Region011; } }
        internal uint[] AlertThreshold4Register { get { return this.Region015; } }
        // Firmware 4 header (register 3, low byte first), laid out as DeviceStatus decodes it five
        // bytes on: status at 0, flags 1, log pointer 6, logs remaining 8, two 4-byte times at
        // 10 and 14, start pointer 20; Region197 at 32 closes it. Region233 and Region234 are the
        // adjacent checksum bytes (low first here, high first in the firmware 1 to 5 registers).
        internal uint[] StatusRegister { get { return this.Region277; } }
        /// <summary>
        /// Region175 is {1, 1} in the firmware 4 header, {40, 1} in the firmware 1 to 5 settings
        /// header and {201, 1} in the extended map. The same name reaches a different byte in each
        /// generation.
        /// </summary>
        internal uint[] HeaderFlagsRegister { get { return this.Region175; } }
        /// <summary>
        /// The stop pointer is {6, 2} here, {41, 2} for firmware 1 to 5 and {1280, 2} in the
        /// extended trailer.
        /// </summary>
        internal uint[] StopPointerRegister { get { return this.Region150; } }
        /// <summary>
        /// Readings written is {8, 2} here, {43, 2} for firmware 1 to 5 and {1282, 2} in the
        /// extended trailer.
        /// </summary>
        internal uint[] ReadingsWrittenRegister { get { return this.Region157; } }
        /// <summary>
        /// The clock at 10 is 4 bytes here and in firmware 1 to 5 ({45, 4}), but 6 bytes in the
        /// extended trailer ({1284, 6}). Callers must take the width from [1].
        /// </summary>
        internal uint[] ClockTimeRegister { get { return this.Region143; } }
        /// <summary>
        /// The second 4-byte time sits at 14 here. In the extended map the same Region274 is the
        /// 6-byte start time at 202.
        /// </summary>
        internal uint[] ConfigTimeRegister { get { return this.Region274; } }
        /// <summary>
        /// The start pointer is {20, 2} here, {55, 2} for firmware 1 to 5 and {210, 2} in the
        /// extended map.
        /// </summary>
        internal uint[] StartPointerRegister { get { return this.Region158; } }
        /// <summary>
        /// Region263 is {2, 4} in the firmware 4 header. Firmware 9 and 11 use the same region for
        /// logged minutes at 134, 2 bytes and 4 bytes respectively.
        /// </summary>
        internal uint[] ConfigBlockRegister { get { return this.Region263; } }
        /// <summary>
        /// Only the firmware 4 loader sets Region058, as {22, 1}.
        /// </summary>
        internal uint[] PasswordLengthRegister { get { return this.Region058; } }
        /// <summary>
        /// Region221 is {23, 1} for firmware 4, {48, 1} for firmware 1 to 3 and {1, 1} for firmware
        /// 9 to 11. Firmware 5 and the extended map leave it {0, 0}.
        /// </summary>
        internal uint[] UserInfoLengthRegister { get { return this.Region221; } }
        /// <summary>
        /// Region118 is {24, 2} here. The firmware 9 map reuses the same region as the second alarm
        /// delay at 780.
        /// </summary>
        internal uint[] UserInfoHeaderRegister { get { return this.Region118; } }
        /// <summary>
        /// Region112 is {26, 2} here and the first alarm delay elsewhere: {776, 2} for firmware 9
        /// and {520, 2} for 11.
        /// </summary>
        internal uint[] ReservedRegister1 { get { return this.Region112; } }
        /// <summary>
        /// Region307 is {18, 2} here. For firmware 1 to 5 it is the start count at 53.
        /// </summary>
        internal uint[] ReservedRegister2 { get { return this.Region307; } }
        /// <summary>
        /// HeaderRegister and SegmentChecksumRegister return the same array, {32, 2}, which ends
        /// the header at byte 33.
        /// </summary>
        internal uint[] HeaderRegister { get { return this.Region197; } }
        internal uint[] SegmentChecksumRegister { get { return this.Region197; } }
        /// <summary>
        /// For firmware 4 the low byte is {45, 1} and the high byte {46, 1}. In firmware 1, 2, 3
        /// and 5 the same regions are 24 (low) and 23 (high).
        /// </summary>
        internal uint[] FullChecksumLowRegister { get { return this.Region233; } }
        internal uint[] FullChecksumHighRegister { get { return this.Region234; } }
        /// <summary>
        /// Region242 is {34, 1} for firmware 4, {207, 1} for firmware 3 and {30, 1} in the extended
        /// register run. Firmware 1, 2 and 5 leave it {0, 0}.
        /// </summary>
        internal uint[] StopCommandRegister { get { return this.Region242; } }
        // Region154 is {first reading address, reading size}: 2 bytes, 4 for level 12 and for the
        // firmware 2 temperature and humidity pair.
        internal uint[] ReadingLayout { get { return this.Region154; } }
        // Firmware 4 memory: the calibration block 64 to 125 closes with Region282 at 126, which
        // is rewritten after the button byte in that block changes; the settings words 128 to 135
        // close with Region045 at 136 (the checksum the device-time write stores); password 16
        // bytes and user info 46 bytes (UserInfoBytes) from 192. Region085 is the data-flags byte
        // (the handle reads flags two bytes into the status location). Region313 is not set for
        // firmware 4, which the caller's zero check expects. The auth, lease, code page, control
        // and time-zone bytes are placed by the order of the config run only. The start delay is
        // the word at 132, as 196 in the extended map (read back as StartDelayRange); the start
        // status is the field at 153 that the mapper reads back as StartModeRange.
        internal uint[] ReadingsConfigRegister { get { return this.Region306; } }
        /// <summary>
        /// ReadingsConfigRegister (128) and this end index (130) open the settings words 128 to
        /// 135. Elsewhere Region149 is {36, 2} for firmware 1 to 5 and {194, 2} in the extended
        /// map.
        /// </summary>
        internal uint[] EndIndexRegister { get { return this.Region149; } }
        /// <summary>
        /// Region275 is {153, 2}. It is 2 bytes here and in firmware 1 to 5, but 1 byte ({298, 1})
        /// in the extended map.
        /// </summary>
        internal uint[] StartStatusRegister { get { return this.Region275; } }
        /// <summary>
        /// The interval word is {134, 2} here. Firmware 9 and 11 shrink it to 1 byte, at 769 and
        /// 513.
        /// </summary>
        internal uint[] LogIntervalRegister { get { return this.Region156; } }
        /// <summary>
        /// Region045 {136, 2} is the word that closes the settings words 128 to 135.
        /// </summary>
        internal uint[] DeviceTimeRegister { get { return this.Region045; } }
        internal uint[] StartDelayRegister { get { return this.Region276; } }
        /// <summary>
        /// Only the firmware 4 loader sets Region086, as {156, 4}.
        /// </summary>
        internal uint[] StartDateRegister { get { return this.Region086; } }
        /// <summary>
        /// Region282 {126, 2} closes the 64 to 125 calibration block. It has to be rebuilt after
        /// any byte inside that block changes, for example ButtonPushRegister at 66.
        /// </summary>
        internal uint[] ConfigChecksumRegister { get { return this.Region282; } }
        /// <summary>
        /// This array belongs only to this field and no loader writes it, so it stays {0, 0} unless
        /// a caller writes it. The firmware 4 DA control is the single byte DAControlLowRegister,
        /// {150, 1}.
        /// </summary>
        internal readonly uint[] DAControlHighRegister = new uint[2];
        internal uint[] DAControlLowRegister { get { return this.Region314; } }
        internal uint[] DataFlagsRegister { get { return this.Region085; } }
        /// <summary>
        /// Region144 is {160, 1} here and {200, 1} in the extended map. No other loader sets it.
        /// </summary>
        internal uint[] LControlRegister { get { return this.Region144; } }
        /// <summary>
        /// Region299 is {151, 1} here. As a signed quarter-hour count, a stored byte of 0xF8, which
        /// is -8, gives minus two hours.
        /// </summary>
        internal uint[] UtcOffsetRegister { get { return this.Region299; } }
        /// <summary>
        /// Region264 {66, 1} lies inside the checked 64 to 125 block. Firmware 5 keeps it at 132, 9
        /// and 11 at 452, and the extended map at 530.
        /// </summary>
        internal uint[] ButtonPushRegister { get { return this.Region264; } }
        internal uint[] LogIntervalCodeRegister { get { return this.Region097; } }
        /// <summary>
        /// Only the firmware 4 loader sets Region140, as {140, 1}.
        /// </summary>
        internal uint[] AuthRegister { get { return this.Region140; } }
        /// <summary>
        /// Region138 is {138, 1} here, {188, 1} for firmware 3 and {58, 1} in the extended map.
        /// </summary>
        internal uint[] AuthDefaultRegister { get { return this.Region138; } }
        internal uint[] LeaseRegister { get { return this.Region217; } }
        /// <summary>
        /// The password is 16 bytes at 192 here and at 300 in the extended map. It is 6 bytes for
        /// firmware 1, 2, 3, 5, 9 and 11.
        /// </summary>
        internal uint[] PasswordRegister { get { return this.Region198; } }
        /// <summary>
        /// The 46 bytes at 208 end at 253, immediately before the config checksum at 254.
        /// </summary>
        internal uint[] UserInfoRegister { get { return this.Region333; } }
        /// <summary>
        /// The correction count {106, 1} follows directly on the nine 4-byte points at 70 to 105.
        /// </summary>
        internal uint[] CalInfoRegister { get { return this.Region334; } }
        /// <summary>
        /// For the install key {107, 1}, the count slot is 70 + 4 * 9 = 106 and the key sits one
        /// byte later.
        /// </summary>
        internal uint[] CalInstallKeyRegister { get { return this.Region078; } }
        /// <summary>
        /// The corrections are four 3-byte items at 108 to 119.
        /// </summary>
        internal uint[] CalDataRegister { get { return this.Region295; } }

        // CalibrationReaderBase.CalibrationWrite.cs (the calibration writer of every generation)
        // Calibration block (Region048 to Region076, checksum Region282) and conversion table
        // (Region288 to Region046, checksum Region300): point count byte, 4-byte points, then the
        // correction count, install key and 3-byte corrections (5 slots = 15 bytes, 4 for firmware
        // 5 = 12). Firmware 2 lacks the date and point count (Region076, Region192) and keeps its
        // corrections at Region334. Region064 then Region063 are the firmware 5 battery bytes.
        internal uint[] CalCheckRegister { get { return this.Region282; } }
        /// <summary>
        /// Region048 opens the calibration block: {64, 2} for firmware 1, 3 and 4, {130, 2} for 5,
        /// {450, 2} for 9 and 11, and {528, 2} in the extended map. Firmware 2 leaves it {0, 0}.
        /// </summary>
        internal uint[] AdcCalCountRegister { get { return this.Region048; } }
        /// <summary>
        /// Region192 is the count byte just before the points. It holds the count that the install
        /// key rule multiplies by 4.
        /// </summary>
        internal uint[] CalPointCountRegister { get { return this.Region192; } }
        /// <summary>
        /// With {131, 40} for firmware 1, the ten points end at 170, and the correction count
        /// Region334 sits at 171.
        /// </summary>
        internal uint[] CalPointsRegister { get { return this.Region050; } }
        /// <summary>
        /// Only the firmware 5 loader sets Region064, as {188, 1}.
        /// </summary>
        internal uint[] BatteryTempcoRegister { get { return this.Region064; } }
        /// <summary>
        /// Region063 is {189, 1} for firmware 3 and 5, {509, 1} for 9 and 11, and {12, 2} for
        /// firmware 4. Firmware 1, 2 and the extended map leave it {0, 0}.
        /// </summary>
        internal uint[] BatteryCalCountRegister { get { return this.Region063; } }
        /// <summary>
        /// Region076 is the date word at the end of the block for firmware 1, 3, 5, 9 and 11 (190
        /// or 510). In the extended map (531) and for firmware 4 (67) it lies inside the block
        /// instead.
        /// </summary>
        internal uint[] CalDateRegister { get { return this.Region076; } }
        /// <summary>
        /// Region334 is the correction count byte: 171, 195, 167, 174, 600 or 106 depending on the
        /// loader. Firmware 9 and 11 leave it {0, 0}.
        /// </summary>
        internal uint[] LegacyCorrectionRegister { get { return this.Region334; } }
        /// <summary>
        /// Region195 is set for firmware 5 (193), firmware 9 (513) and the extended map (641). The
        /// others read {0, 0}.
        /// </summary>
        internal uint[] ConversionPointCountRegister { get { return this.Region195; } }
        /// <summary>
        /// The cal count word Region304 is at 196, 516 or 644.
        /// </summary>
        internal uint[] ConversionCalCountRegister { get { return this.Region304; } }
        /// <summary>
        /// The entries are 242 bytes from 202, 522 or 650. At 2 bytes each, that is 121 entries.
        /// </summary>
        internal uint[] ConversionPointsRegister { get { return this.Region046; } }
        /// <summary>
        /// The conversion checksum Region300 is at 446, 766 or 894. Firmware 1, 2, 3, 4 and 11
        /// leave it {0, 0}.
        /// </summary>
        internal uint[] ConversionCheckRegister { get { return this.Region300; } }
        // Firmware 2 humidity calibration: table control byte 164, then two sets of seven words
        // from 165 (calibration temperature, then low, high and RH as ADC and temperature pairs).
        // The version byte at 130 lies outside both checked blocks, since it is written last.
        internal uint[] CalControlRegister { get { return this.Region102; } }
        /// <summary>
        /// Region134 is {164, 1}. Only firmware 2 sets it, as it sets every humidity region in this
        /// group.
        /// </summary>
        internal uint[] TableControlRegister { get { return this.Region134; } }
        internal uint[] HumidityCalDateRegister { get { return this.Region131; } }
        /// <summary>
        /// Region105 {128, 2} is the same array that StopCommandAddress and HaxoLimitAddress
        /// return.
        /// </summary>
        internal uint[] HumidityCheckRegister { get { return this.Region105; } }
        internal uint[] HumidityCalTemp1Register { get { return this.Region266; } }
        /// <summary>
        /// The first set pairs the low ADC at 167 with the low temperature at 169, high 171 with
        /// 173, and RH 175 with 177. The second set repeats the pattern 14 bytes later: 181 with
        /// 183, 185 with 187, 189 with 191.
        /// </summary>
        internal uint[] Humidity1LowAdcRegister { get { return this.Region248; } }
        internal uint[] Humidity1LowTempRegister { get { return this.Region254; } }
        internal uint[] Humidity1HighAdcRegister { get { return this.Region249; } }
        internal uint[] Humidity1HighTempRegister { get { return this.Region255; } }
        internal uint[] Humidity1RhAdcRegister { get { return this.Region250; } }
        internal uint[] Humidity1RhTempRegister { get { return this.Region256; } }
        /// <summary>
        /// The second calibration temperature is {179, 2}, 14 bytes after the first at 165.
        /// </summary>
        internal uint[] HumidityCalTemp2Register { get { return this.Region267; } }
        internal uint[] Humidity2LowAdcRegister { get { return this.Region251; } }
        internal uint[] Humidity2LowTempRegister { get { return this.Region257; } }
        internal uint[] Humidity2HighAdcRegister { get { return this.Region252; } }
        internal uint[] Humidity2HighTempRegister { get { return this.Region258; } }
        internal uint[] Humidity2RhAdcRegister { get { return this.Region253; } }
        internal uint[] Humidity2RhTempRegister { get { return this.Region259; } }
        // Registers written back from a file: the firmware 1 to 3 run from 16 to 55. Maps whose
        // register run starts at 0 lack both, so nothing is written there.
        internal uint[] RegisterBlockStart { get { return this.Region245; } }
        /// <summary>
        /// Region220 is {55, 1} for firmware 1 to 3 only. Firmware 5 has the start {16, 4}, but
        /// this end reads {0, 0} there.
        /// </summary>
        internal uint[] LastRegisterBlock { get { return this.Region220; } }

        // LoggerDevice.cs (firmware 5; the alarm slots also for TicDevice, firmware 9 and 10)
        // Firmware 5: alarm 1 (upper) and alarm 2 (lower) are the groups at 57 and 61; firmware 9
        // and 10 have no Region001 group and keep their slots at Region111 and Region117 (1-byte
        // control at 790, 2-byte delay and threshold at 776 and 774).
        internal uint[] Alarm1Control { get { return this.Region001[1] != 0 ? this.Region001 : this.Region111; } }
        /// <summary>
        /// Like Alarm1Control above, these getters test Region001[1] on every call. Firmware 4 and
        /// the extended map also set Region001 ({162, 1} and {257, 1}), so they get their own first
        /// groups; for firmware 4 this delay is {163, 2}. Firmware 1, 2, 3 and 11 fall back to
        /// Region111 to Region119, and of those firmware 11 sets only Region111 to Region113.
        /// </summary>
        internal uint[] Alarm1Delay { get { return this.Region001[1] != 0 ? this.Region002 : this.Region112; } }
        internal uint[] Alarm1Threshold { get { return this.Region001[1] != 0 ? this.Region003 : this.Region113; } }
        /// <summary>
        /// The second slot is {61, 1}, {62, 1}, {63, 2} for firmware 5, and {791, 1}, {780, 2},
        /// {778, 2} for firmware 9 and 10. It is {0, 0} for firmware 11, whose second alert is
        /// Alert2ControlAddress and the names after it.
        /// </summary>
        internal uint[] Alarm2Control { get { return this.Region001[1] != 0 ? this.Region005 : this.Region117; } }
        internal uint[] Alarm2Delay { get { return this.Region001[1] != 0 ? this.Region006 : this.Region118; } }
        internal uint[] Alarm2Threshold { get { return this.Region001[1] != 0 ? this.Region007 : this.Region119; } }
        // Register block: config 16 to 31 (the forced read takes 16 bytes from 16, and the status
        // request and switch-on write put 128 at 31), clock second, minute, hour and weekday at
        // 160 to 163, channel block to 239.
        internal uint[] ConfigStart { get { return this.Region245; } }
        /// <summary>
        /// ConfigEnd and SwitchOnCount return the same Region235 array: {31, 1} for firmware 1, 2,
        /// 3 and 5, and {1, 1} for firmware 4.
        /// </summary>
        internal uint[] ConfigEnd { get { return this.Region235; } }
        internal uint[] SwitchOnCount { get { return this.Region235; } }
        /// <summary>
        /// Only the firmware 5 loader sets Region228 to Region226, at 160, 161 and 162. Region225
        /// at 163 completes the four clock bytes.
        /// </summary>
        internal uint[] Date_Time { get { return this.Region228; } }
        internal uint[] ClockMinute { get { return this.Region227; } }
        internal uint[] ClockHour { get { return this.Region226; } }
        /// <summary>
        /// Region230 is {239, 1} and is set for firmware 5 only.
        /// </summary>
        internal uint[] ChannelEnd { get { return this.Region230; } }
        /// <summary>
        /// For firmware 5, Region240 is the command byte {234, 1}. The Region240 field lists the
        /// values in the other maps.
        /// </summary>
        internal uint[] TSIntControl { get { return this.Region240; } }
        /// <summary>
        /// Region232 is {49, 2} in the firmware 1, 2, 3 and 5 register run.
        /// </summary>
        internal uint[] ProductLayout { get { return this.Region232; } }
        // Memory CRCs: the calibration block (130 to 191, stored at 128) and the conversion table
        // (192 to 445, stored at 446). The alarm CRC at 126 covers 16 to 35, 57 to 125 and the
        // format-dependent tail at 697 to 702 (min/max, two custom characters, day alarm).
        internal uint[] LayoutStart { get { return this.Region048; } }
        /// <summary>
        /// For firmware 5 the calibration block runs from Region048's 130 to the end of Region076,
        /// 190 + 2 - 1 = 191. The CRC word at 128 sits immediately before it.
        /// </summary>
        internal uint[] LayoutEnd { get { return this.Region076; } }
        internal uint[] CRC { get { return this.Region282; } }
        /// <summary>
        /// The table runs from Region288 {192, 1} to just before Region300 {446, 2}, so the
        /// checksum covers 192 to 445.
        /// </summary>
        internal uint[] PasswordLayout { get { return this.Region288; } }
        internal uint[] PasswordCRC { get { return this.Region300; } }
        /// <summary>
        /// Segment bounds are start offsets: Region199's 16 up to Region097's 31, then Region097's
        /// 31 up to Region149's 36. AlarmBlockEnd and AlarmBlock2Start are the same array.
        /// </summary>
        internal uint[] AlarmBlockStart { get { return this.Region199; } }
        internal uint[] AlarmBlockEnd { get { return this.Region097; } }
        internal uint[] AlarmBlock2Start { get { return this.Region097; } }
        internal uint[] AlarmBlock2End { get { return this.Region149; } }
        /// <summary>
        /// The alarm CRC is Region315 {126, 2} for firmware 5.
        /// </summary>
        internal uint[] AlarmCRC { get { return this.Region315; } }
        /// <summary>
        /// Region325 through Region089 are the firmware 5 bytes 697 to 702, one byte each. No other
        /// loader sets them.
        /// </summary>
        internal uint[] MinMaxControl { get { return this.Region325; } }
        internal uint[] CustomChar1 { get { return this.Region309; } }
        internal uint[] CustomChar2 { get { return this.Region310; } }
        internal uint[] DayAlarmIndications { get { return this.Region087; } }
        internal uint[] DayAlarmHour { get { return this.Region088; } }
        internal uint[] DayAlarmMinute { get { return this.Region089; } }
        // Password is the 6-byte field the format upgrade clears, Region085 the data flags; the
        // format byte is Region101 (76), the byte the reader takes as FormatVersion and the alarm
        // CRC covers.
        internal uint[] Password { get { return this.Region198; } }
        /// <summary>
        /// For firmware 5, Region085 is {77, 1}, Region101 is {76, 1} and Region063 is {189, 1}.
        /// </summary>
        internal uint[] SGControl { get { return this.Region085; } }
        internal uint[] PasswordInfoControl { get { return this.Region101; } }
        internal uint[] ADC { get { return this.Region063; } }
        /// <summary>
        /// Region181 is {70, 1} for firmware 5, {256, 1} in the extended map, {161, 1} for firmware
        /// 4, and {795, 1} and {539, 1} for firmware 9 and 11.
        /// </summary>
        internal uint[] VersionToggle { get { return this.Region181; } }

        // HaxoLoggerDevice.cs (firmware 2)
        // Firmware 2: alarm control 57, delays 58 and 59, alert words 60 and 62, humidity delays
        // 64 and 65, humidity alerts 66 and 68, and the ADC words 82 to 89. The config checksum at
        // 126 covers 16 to 30, 57 to 125 (the format byte at 70 inside) and the info block from
        // 31. The humidity block 131 to 151 (its install key last) is checked at 128 together
        // with the extra block 161 to 192; the temperature block from 195 (count, key, 3-byte
        // points) is checked at 193 and runs to the readings at 240.
        internal uint[] AlarmControl { get { return this.Region055; } }
        /// <summary>
        /// Region294, Region293, Region312 and Region303, along with the humidity and ADC regions
        /// below, are set only by the firmware 2 loader. Every other generation reads {0, 0}
        /// through these names.
        /// </summary>
        internal uint[] ConsAlarmDelay { get { return this.Region294; } }
        internal uint[] NonConsAlarmDelay { get { return this.Region293; } }
        /// <summary>
        /// The alert words are 2 bytes each, at 60 and 62.
        /// </summary>
        internal uint[] AlarmUpper { get { return this.Region312; } }
        internal uint[] AlarmLower { get { return this.Region303; } }
        /// <summary>
        /// The humidity delays are 1 byte each at 64 and 65. The humidity alert words are at 66 and
        /// 68.
        /// </summary>
        internal uint[] HumConsAlarmDelay { get { return this.Region108; } }
        internal uint[] HumNonConsAlarmDelay { get { return this.Region107; } }
        internal uint[] HumAlarmUpper { get { return this.Region136; } }
        internal uint[] HumAlarmLower { get { return this.Region122; } }
        /// <summary>
        /// The ADC words are at 82, 84, 86 and 88, directly after the password at 76 to 81.
        /// </summary>
        internal uint[] AlarmUpperAdc { get { return this.Region311; } }
        internal uint[] AlarmLowerAdc { get { return this.Region302; } }
        internal uint[] HumAlarmUpperAdc { get { return this.Region135; } }
        internal uint[] HumAlarmLowerAdc { get { return this.Region121; } }
        /// <summary>
        /// The config checksum is Region315 {126, 2}.
        /// </summary>
        internal uint[] ConfigChecksum { get { return this.Region315; } }
        /// <summary>
        /// Region097 {31, 1}, Region276 {32, 2} and Region306 {34, 2} let the info block names
        /// reach the channel id and the first two settings words.
        /// </summary>
        internal uint[] InfoBlock { get { return this.Region097; } }
        internal uint[] InfoBlock2 { get { return this.Region276; } }
        internal uint[] InfoBlock3 { get { return this.Region306; } }
        /// <summary>
        /// Region101 {70, 1} lies inside the 57 to 125 checksum range for firmware 2.
        /// </summary>
        internal uint[] FormatVersionAddress { get { return this.Region101; } }
        /// <summary>
        /// Region218 is {11, 1} for firmware 1, 2, 3 and 5, {849, 1} for 9, {593, 1} for 11 and
        /// {155, 1} for 4. It is not set in the extended map.
        /// </summary>
        internal uint[] FirmwareVersion { get { return this.Region218; } }
        internal uint[] HumChecksum { get { return this.Region105; } }
        /// <summary>
        /// HumCalStart and TempCalDate return the same Region290 {131, 2}. HumCalEnd, Region132
        /// {151, 1}, closes the humidity block.
        /// </summary>
        internal uint[] HumCalStart { get { return this.Region290; } }
        internal uint[] HumCalEnd { get { return this.Region132; } }
        /// <summary>
        /// Region131 {162, 2} is the humidity date inside the extra block that starts at 161.
        /// </summary>
        internal uint[] HumCalDate { get { return this.Region131; } }
        /// <summary>
        /// The extra block runs from Region133 {161, 1} to the end of Region259 {191, 2}, that is
        /// 161 to 192.
        /// </summary>
        internal uint[] CalExtraStart { get { return this.Region133; } }
        internal uint[] CalExtraEnd { get { return this.Region259; } }
        /// <summary>
        /// In firmware 2, Region282 is {193, 2}, not 128 as in firmware 1 and 3.
        /// </summary>
        internal uint[] TempChecksum { get { return this.Region282; } }
        /// <summary>
        /// The temperature block runs from Region334 {195, 1} up to Region154 {240, 4}, which is
        /// where the readings begin.
        /// </summary>
        internal uint[] TempCalStart { get { return this.Region334; } }
        internal uint[] TempCalEnd { get { return this.Region154; } }
        internal uint[] TempCalDate { get { return this.Region290; } }
        /// <summary>
        /// The install key is {196, 1}, right after the count at 195.
        /// </summary>
        internal uint[] CalKeyAddress { get { return this.Region078; } }
        /// <summary>
        /// The five 3-byte points occupy 197 to 211.
        /// </summary>
        internal uint[] CalPoints { get { return this.Region295; } }

        // CalibrationReaderBase.ReadLogData serves firmware 1, 2, 3, 5, 9, 10 and 11 (the
        // AlertSettingsMapper classes override it). Header run (DataBuffer) of firmware 1 to 5: the
        // indicator block that WriteDeviceHeader writes (4-byte clock at 16, 3-byte start at 20,
        // two bytes) is followed by the status byte at 25; the prestart wait reads clock bytes 17
        // to 19 against the 3-byte end. Firmware 9 to 11 keep elapsed minutes at register 2 (4
        // bytes).
        internal uint[] ClockRange { get { return this.Region245; } }
        /// <summary>
        /// Region244 is {20, 3} in the firmware 1, 2, 3 and 5 register run.
        /// </summary>
        internal uint[] PrestartEndRange { get { return this.Region244; } }
        /// <summary>
        /// Region223 is {25, 1} for firmware 1, 2, 3 and 5. StartStatusAddress, LoggingFlagAddress,
        /// LogMessageAddress and LoggingControlAddress return this same array.
        /// </summary>
        internal uint[] ControlRegister { get { return this.Region223; } }
        /// <summary>
        /// Region237 is {2, 4} and is set for firmware 9 to 11 only.
        /// </summary>
        internal uint[] ElapsedMinutesRange { get { return this.Region237; } }
        // Fields every map sets: 5-byte serial at 16 (the 4 + 1 byte split), channel info from 21,
        // channel id at 31; password and user info (6 and 38 bytes for firmware 1 to 11). Start
        // delay and log interval are the two fields the firmware 9 config checksum starts with (1
        // byte each at 768 and 769, 2 bytes elsewhere).
        internal uint[] SerialNumberRange { get { return this.Region199; } }
        /// <summary>
        /// Channel info is 10 bytes from 21, except for firmware 1 with variant below 2, where it
        /// is 9 bytes. 21 + 10 = 31 places the channel id at 31.
        /// </summary>
        internal uint[] ChannelInfoRange { get { return this.Region142; } }
        internal uint[] ChannelIdOffset { get { return this.Region097; } }
        /// <summary>
        /// The password is 6 bytes at 78 (firmware 1 and 3), 76 (2), 82 (5), 888 (9) or 632 (11).
        /// It is 16 bytes at 300 (extended) or 192 (4).
        /// </summary>
        internal uint[] PasswordRange { get { return this.Region198; } }
        /// <summary>
        /// User info lengths: 38 bytes for firmware 1, 3, 5, 9 and 11, 36 bytes from 90 for
        /// firmware 2, 160 in the extended map and 46 for firmware 4.
        /// </summary>
        internal uint[] UserInfoRange { get { return this.Region333; } }
        /// <summary>
        /// The start delay is 1 byte at 768 (firmware 9) or 512 (11), and 2 bytes at 32 (1 to 5),
        /// 196 (extended) or 132 (4).
        /// </summary>
        internal uint[] StartDelayRange { get { return this.Region276; } }
        /// <summary>
        /// The interval is 1 byte at 769 or 513 for firmware 9 and 11. Elsewhere it is 2 bytes at
        /// 38, 198 or 134.
        /// </summary>
        internal uint[] LogIntervalRange { get { return this.Region156; } }
        /// <summary>
        /// Region306 is a 2-byte word in every map, at 34, 770, 514, 192 or 128.
        /// </summary>
        internal uint[] ReadingsConfigRange { get { return this.Region306; } }
        // Alert control byte at 57 (firmware 1 to 3). The 6-byte identity block from 70 (firmware
        // 1): format byte 2, data flags byte 3, signed quarter-hour time zone byte 4 (firmware
        // below 9 only), code page byte 5. Region313 and Region314 are the byte views of the
        // firmware 5 DA control word Region045 (as WriteConfiguration writes them); Region094 is
        // the third DA control byte of the extended map (firmware 8).
        internal uint[] AlertControlOffset { get { return this.Region055; } }
        /// <summary>
        /// Data flags sit at 73 (firmware 1 and 3), 74 (2), 77 (5), 294 (extended) or 149 (4).
        /// Firmware 9 and 11 leave the region {0, 0}.
        /// </summary>
        internal uint[] DataFlagsOffset { get { return this.Region085; } }
        /// <summary>
        /// Firmware 1 example: the 6 bytes from 70 hold Region083 at 70, Region145 at 71, the
        /// format byte at 72, data flags at 73, the time zone at 74 and the code page at 75, which
        /// are block bytes 0 to 5.
        /// </summary>
        internal uint[] TimeZoneOffset { get { return this.Region299; } }
        /// <summary>
        /// Every map sets the code page byte: 75, 73, 75, 79, 802, 545, 297 or 152, in loader
        /// order.
        /// </summary>
        internal uint[] CodePageOffset { get { return this.Region183; } }
        /// <summary>
        /// Every map sets the format byte: 72, 70, 72, 76, 803, 548, 288 or 144, in loader order.
        /// </summary>
        internal uint[] FormatVersionOffset { get { return this.Region101; } }
        /// <summary>
        /// Region313 exists only for firmware 5 ({14, 1}); every other map returns {0, 0}.
        /// </summary>
        internal uint[] DaControlHighOffset { get { return this.Region313; } }
        /// <summary>
        /// Region314 is {15, 1} for firmware 5, {295, 1} in the extended map and {150, 1} for
        /// firmware 4.
        /// </summary>
        internal uint[] DaControlLowOffset { get { return this.Region314; } }
        /// <summary>
        /// Region094 is {241, 1} in the extended map, {797, 1} for firmware 9 and {541, 1} for
        /// firmware 11.
        /// </summary>
        internal uint[] DaControlExtOffset { get { return this.Region094; } }
        // Start counting: the max-starts byte at 67 (order only) and the 2-byte start count of the
        // status fields that firmware 1 to 5 keep at 41 to 56 in the firmware 4 header order (18
        // there, inside the 57 header bytes the firmware 4 path reads it from); the base of the
        // count is not matched to a region. FinishTimeRange is the 4-byte seconds at 45.
        internal uint[] MaxStartsOffset { get { return this.Region317; } }
        /// <summary>
        /// Region307 is 2 bytes in firmware 1 to 5, firmware 4 ({18, 2}) and the extended map ({56,
        /// 2}). It is 1 byte for firmware 9 ({896, 1}) and 11 ({640, 1}).
        /// </summary>
        internal uint[] StartCountRange { get { return this.Region307; } }
        /// <summary>
        /// This array belongs only to this field and no loader sets it.
        /// </summary>
        internal readonly uint[] StartBaseRange = new uint[2];
        /// <summary>
        /// Region143 is 4 bytes at 45 (firmware 1 to 5) or at 10 (firmware 4), and 6 bytes at 1284
        /// in the extended map. It is unset for firmware 9 and 11.
        /// </summary>
        internal uint[] FinishTimeRange { get { return this.Region143; } }
        // Log sizes: Region154 = {log start, reading size} for the maps with a log; firmware 9 to
        // 11 have none, and their fallback size is the image up to the day statistics (Region090),
        // so the header-only read ends where EncodeRequest stops.
        internal uint[] LogSizeInfo { get { return this.Region154; } }
        /// <summary>
        /// Region090 is {1024, 20} for firmware 9 and 10 and {768, 6} for 11. Firmware 5 ({456, 8})
        /// and the extended map ({1000, 8}) also set it, there for the day ring.
        /// </summary>
        internal uint[] RadioLogSize { get { return this.Region090; } }
        // Firmware 9 to 11 only: the duration limit byte (capped 20 / 45 / 255), absent below 9 so
        // DurationLimitOffset is 0 there; logged minutes in the data block copy (2 bytes for
        // firmware 9, 4 for 11); modem state (register 0 copy at 128) and profile number (order
        // only).
        internal uint[] RadioDurationOffset { get { return this.Region216; } }
        /// <summary>
        /// RadioDurationOffset and DurationLimitOffset are one array. Besides {800, 1} for firmware
        /// 9 and {544, 1} for 11, the extended map ({32, 2}) and firmware 4 ({14, 2}) also set
        /// Region216, as their product word. Only firmware 1, 2, 3 and 5 leave it at {0, 0}.
        /// </summary>
        internal uint[] DurationLimitOffset { get { return this.Region216; } }
        /// <summary>
        /// Region263 is 2 bytes at 134 for firmware 9, 4 bytes at 134 for 11, and {2, 4} in the
        /// firmware 4 header.
        /// </summary>
        internal uint[] LoggedMinutesRange { get { return this.Region263; } }
        /// <summary>
        /// Region277 is {128, 1} for firmware 9 to 11 and {0, 1} for firmware 4.
        /// </summary>
        internal uint[] ModemStateOffset { get { return this.Region277; } }
        /// <summary>
        /// Region217 is 2 bytes in each map that sets it: 798 and 542 for firmware 9 and 11, 34 in
        /// the extended map and 142 for firmware 4.
        /// </summary>
        internal uint[] TicProfileRange { get { return this.Region217; } }
        // TicDevice (firmware 9 and 10). EncodeRequest places the register block (0 to 7) at 128
        // and zero-fills from 136; the block from the header checksum at 448 runs to the config
        // checksum, then the 20-byte day records from 1024.
        internal uint[] RegisterBlock { get { return this.Region238; } }
        /// <summary>
        /// The data block runs from Region277's 128 to Region109, which is 136 for firmware 9 and
        /// 10 and 138 for 11.
        /// </summary>
        internal uint[] DataBlockStart { get { return this.Region277; } }
        internal uint[] DataBlockEnd { get { return this.Region109; } }
        /// <summary>
        /// Region282 is {448, 2} for firmware 9 to 11.
        /// </summary>
        internal uint[] HeaderChecksum { get { return this.Region282; } }
        internal uint[] DayStatsBlock { get { return this.Region090; } }
        // Checksummed blocks after the header checksum: header 450 to 511, setup 512 to 765 with
        // its checksum at 766 (the same two blocks that the extended map checks at 638 and 894).
        internal uint[] HeaderBlock { get { return this.Region048; } }
        /// <summary>
        /// The setup block runs from Region288 {512, 1} to Region300 {766, 2}. Firmware 11 sets
        /// neither, because its config run takes 512.
        /// </summary>
        internal uint[] SetupBlock { get { return this.Region288; } }
        internal uint[] SetupChecksum { get { return this.Region300; } }
        // Config run from 768: start delay and log interval in minutes (1 byte each), four alarm
        // slots as 2-byte threshold and delay pairs from 774 and 1-byte controls from 790 (group
        // order control, delay, threshold = Region162 to 164 and Region168 to 170), DA flag bytes
        // 796 and 797, duration limit 800. Sensor limits are the conversion table max and min.
        internal uint[] StartDelayAddress { get { return this.Region276; } }
        internal uint[] LogIntervalAddress { get { return this.Region156; } }
        /// <summary>
        /// The third slot is control {792, 1}, delay {784, 2} and threshold {782, 2}. Firmware 11
        /// uses Region162 to Region164 as its second alert group instead, at 528, 526 and 524.
        /// </summary>
        internal uint[] Alarm3Control { get { return this.Region162; } }
        internal uint[] Alarm3Delay { get { return this.Region163; } }
        internal uint[] Alarm3Threshold { get { return this.Region164; } }
        /// <summary>
        /// The fourth slot is control {793, 1}, delay {788, 2} and threshold {786, 2}, for firmware
        /// 9 and 10 only.
        /// </summary>
        internal uint[] Alarm4Control { get { return this.Region168; } }
        internal uint[] Alarm4Delay { get { return this.Region169; } }
        internal uint[] Alarm4Threshold { get { return this.Region170; } }
        /// <summary>
        /// These are 796 and 797 for firmware 9. The same regions are 240 and 241 in the extended
        /// map and 540 and 541 for firmware 11.
        /// </summary>
        internal uint[] DaFlags1Address { get { return this.Region093; } }
        internal uint[] DaFlags2Address { get { return this.Region094; } }
        /// <summary>
        /// This is the same Region216 that DurationLimitOffset returns.
        /// </summary>
        internal uint[] DurationLimitAddress { get { return this.Region216; } }
        /// <summary>
        /// Region070 and Region278 are the max and min words of the conversion table: 518 and 520
        /// for firmware 9, 198 and 200 for 5, and 646 and 648 in the extended map.
        /// </summary>
        internal uint[] UpperLimitAddress { get { return this.Region070; } }
        internal uint[] LowerLimitAddress { get { return this.Region278; } }
        /// <summary>
        /// Region263 is {134, 2} for firmware 9 and {134, 4} for 11.
        /// </summary>
        internal uint[] RunTimeAddress { get { return this.Region263; } }
        internal uint[] ProfileNumberAddress { get { return this.Region217; } }
        // Command register (stop = 6; the only region firmware 247 sets, at 24 like the extended
        // map's) and the service byte after it (order only).
        internal uint[] CommandAddress { get { return this.Region240; } }
        /// <summary>
        /// Region222 is {297, 1} and is set for firmware 9 to 11 only.
        /// </summary>
        internal uint[] ServiceAddress { get { return this.Region222; } }
        // TicDevice2 (firmware 11). Info block 0 to 33 is read first; the 10-byte register block
        // goes to 128 and zeros run from 138 to the checksum at 448; the user record is read to the
        // word at 638 that follows the config run (ReadResponse covers 512 to 637).
        internal uint[] HeaderAddress { get { return this.Region059; } }
        /// <summary>
        /// Region238 is {6, 4} for firmware 11 and {6, 2} for 9 and 10.
        /// </summary>
        internal uint[] ConfigBlockAddress { get { return this.Region238; } }
        /// <summary>
        /// The data buffer runs from Region277 {128, 1} to Region109 {138, 2}.
        /// </summary>
        internal uint[] DataBufferAddress { get { return this.Region277; } }
        internal uint[] DebuffAddress { get { return this.Region109; } }
        internal uint[] ChecksumAddress { get { return this.Region282; } }
        /// <summary>
        /// Region315 is {638, 2} for firmware 11. Region282 above is {448, 2}.
        /// </summary>
        internal uint[] UserRecordAddress { get { return this.Region315; } }
        // Two alerts as 2-byte control, delay, threshold groups (Region111 to 113 upper, Region162
        // to 164 lower); minutes since logging start and logged minutes at 130 and 134.
        internal uint[] Alert1ControlAddress { get { return this.Region111; } }
        /// <summary>
        /// Firmware 11 stores each group as threshold, delay, control: upper at 518, 520, 522 and
        /// lower at 524, 526, 528. All six fields are 2 bytes, so the controls are words here,
        /// while firmware 9's controls are single bytes.
        /// </summary>
        internal uint[] Alert1DelayAddress { get { return this.Region112; } }
        internal uint[] UpperAlertAddress { get { return this.Region113; } }
        internal uint[] Alert2ControlAddress { get { return this.Region162; } }
        internal uint[] Alert2DelayAddress { get { return this.Region163; } }
        internal uint[] LowerAlertAddress { get { return this.Region164; } }
        /// <summary>
        /// Region260 is {130, 4} for firmware 9 to 11.
        /// </summary>
        internal uint[] LoggingStartAddress { get { return this.Region260; } }
        /// <summary>
        /// Region263 is {134, 4}; only firmware 11 gives it 4 bytes.
        /// </summary>
        internal uint[] LoggingTimeAddress { get { return this.Region263; } }
        // Day records of 6 bytes from 768; up to 1096 of them end at 7344, where the trip area
        // starts: two 4-byte trigger times, trip max and min words, 270 2-byte initial readings
        // from 7356 (ending 7896), the readings-area pointer and its count, 270 saved readings from
        // 7902 (ending 8442), and the datalog pointer with the saved count in bytes 4 and 5.
        internal uint[] DayStatsAddress { get { return this.Region090; } }
        internal uint[] UpperTriggerTimeAddress { get { return this.Region322; } }
        /// <summary>
        /// Region322 {7344, 4} and Region172 {7348, 4} are the two trigger times at the start of
        /// the trip area.
        /// </summary>
        internal uint[] LowerTriggerTimeAddress { get { return this.Region172; } }
        /// <summary>
        /// Region185 {7352, 2} and Region186 {7354, 2} are the final values after
        /// LoadFirmware11Map's second assignment to these regions.
        /// </summary>
        internal uint[] TripMaxTempAddress { get { return this.Region185; } }
        internal uint[] TripMinTempAddress { get { return this.Region186; } }
        /// <summary>
        /// Region151 {7356, 2} covers the first 2-byte initial reading. The 270 readings span up to
        /// 7356 + 540 = 7896.
        /// </summary>
        internal uint[] InitialReadingsAddress { get { return this.Region151; } }
        /// <summary>
        /// Region286 {7896, 4} and Region284 {7900, 2} sit between the two reading arrays.
        /// </summary>
        internal uint[] ReadingsAreaAddress { get { return this.Region286; } }
        internal uint[] InitialCountAddress { get { return this.Region284; } }
        /// <summary>
        /// Region152 {7902, 2} is the first saved reading. That array ends at 7902 + 540 = 8442.
        /// </summary>
        internal uint[] SavedReadingsAddress { get { return this.Region152; } }
        /// <summary>
        /// Region287 {8442, 4} and Region285 {8446, 2} close the trip area at byte 8447.
        /// </summary>
        internal uint[] DatalogPointerAddress { get { return this.Region287; } }
        internal uint[] SavedCountAddress { get { return this.Region285; } }
        /// <summary>
        /// Region240 is {151, 1} for firmware 9 to 11.
        /// </summary>
        internal uint[] StopAddress { get { return this.Region240; } }
        // SensorLoggerBase (firmware 3). Start CRC at 128 covers the 2-byte block at 64 and 130 to
        // 191; the config checksum at 126 covers 57 to 63 (alert control, two delays, ADC limits)
        // and 66 to 125 (temperature limits at 84 and 86) besides the battery and date segments.
        // The stored battery baseline sits inside the start CRC block (189), as the caller says.
        internal uint[] StartCrc { get { return this.Region282; } }
        /// <summary>
        /// For firmware 3, Region048 is {64, 2}, and its start CRC Region282 is {128, 2}.
        /// </summary>
        internal uint[] StartCommandBlock { get { return this.Region048; } }
        /// <summary>
        /// The readings range runs from Region192 {130, 1} to the end of Region076 {190, 2}, that
        /// is 130 to 191.
        /// </summary>
        internal uint[] ReadingsStart { get { return this.Region192; } }
        internal uint[] ReadingsEnd { get { return this.Region076; } }
        /// <summary>
        /// Alert control 57, consecutive delay 58 and non-consecutive delay 59 are 1 byte each,
        /// followed by ADC words at 60 and 62; the temperature words are at 84 and 86. Firmware 1
        /// sets the same regions at the same bytes.
        /// </summary>
        internal uint[] AlertControlByte { get { return this.Region055; } }
        internal uint[] ConsecutiveDelay { get { return this.Region053; } }
        internal uint[] NonConsecutiveDelay { get { return this.Region052; } }
        internal uint[] UpperAlertAdc { get { return this.Region324; } }
        internal uint[] LowerAlertAdc { get { return this.Region174; } }
        internal uint[] UpperAlertTemp { get { return this.Region323; } }
        internal uint[] LowerAlertTemp { get { return this.Region173; } }
        /// <summary>
        /// Region316 is {66, 1} and Region315 is {126, 2}.
        /// </summary>
        internal uint[] ChecksumBlock { get { return this.Region316; } }
        internal uint[] Checksum { get { return this.Region315; } }
        /// <summary>
        /// Region063 is {189, 1} for firmware 3.
        /// </summary>
        internal uint[] BatteryCapacityStored { get { return this.Region063; } }
        // Header registers: the feature byte at 31 that the switch-on write sets to 128, and the
        // command run 204 to 207 (4 bytes read back).
        internal uint[] FeatureFlags { get { return this.Region235; } }
        /// <summary>
        /// Region240 is {204, 1} for firmware 3, followed by Region231 at 205, Region241 at 206 and
        /// Region242 at 207.
        /// </summary>
        internal uint[] CommandRegister { get { return this.Region240; } }
        /// <summary>
        /// Region231 is {205, 1} for firmware 3, {25, 1} in the extended map and {33, 1} for
        /// firmware 4.
        /// </summary>
        internal uint[] PrepareRegister { get { return this.Region231; } }
        // Order only: battery byte at 9 (its own segment up to byte 10), install date word at 12
        // with its segment up to 35, base date word 76, start offset (4-byte seconds) 49, the lease
        // = the start limit byte 67 and the extension byte before it, the bytes 70 and 71 before
        // the format byte for pad and alert format.
        internal uint[] BatteryCapacity { get { return this.Region065; } }
        /// <summary>
        /// Region084 is {10, 1}; the battery segment runs from 9 up to 10.
        /// </summary>
        internal uint[] BatteryBlockEnd { get { return this.Region084; } }
        /// <summary>
        /// The install segment runs from Region056 {12, 2} up to Region149 {36, 2}.
        /// </summary>
        internal uint[] InstalledDate { get { return this.Region056; } }
        internal uint[] InstalledBlockEnd { get { return this.Region149; } }
        /// <summary>
        /// Region275 is {76, 2} and Region274 is {49, 4}.
        /// </summary>
        internal uint[] BaseDate { get { return this.Region275; } }
        internal uint[] StartOffset { get { return this.Region274; } }
        /// <summary>
        /// In firmware 3, Region317 is {67, 1} and Region316 is {66, 1}.
        /// </summary>
        internal uint[] LeaseStarts { get { return this.Region317; } }
        internal uint[] LeaseExtension { get { return this.Region316; } }
        /// <summary>
        /// Region145 is {71, 1} and Region083 is {70, 1}.
        /// </summary>
        internal uint[] AlertFormat { get { return this.Region145; } }
        internal uint[] PadConfig { get { return this.Region083; } }
        // WifiDeviceConfig (firmware 8, extended map): the 48-byte text blocks from 2304 with the
        // 2-byte port between the first two, the 50-byte path, the checksum word at 2548, the count
        // byte right before the SSID slots (33-byte SSID, 32-byte PSK) from 2562. The map sets no
        // region for the numeric network fields.
        internal uint[] ServerUrlRange { get { return this.Region179; } }
        /// <summary>
        /// The text blocks are 2304 to 2351, the port at 2352 and 2353, then 2354, 2402 and 2450 at
        /// 48 bytes each, the path at 2498 to 2547 and the checksum word at 2548. Every level of
        /// the extended map sets them, not only level 8.
        /// </summary>
        internal uint[] ServerPortRange { get { return this.Region178; } }
        internal uint[] ServerUserNameRange { get { return this.Region180; } }
        internal uint[] ServerPasswordRange { get { return this.Region177; } }
        internal uint[] ServerIdRange { get { return this.Region176; } }
        internal uint[] UpdatePathRange { get { return this.Region337; } }
        /// <summary>
        /// Region336 {2548, 2} is also what HumidityCalibrationAddress returns.
        /// </summary>
        internal uint[] ChecksumRange { get { return this.Region336; } }
        /// <summary>
        /// Region191 {2560, 1} comes directly before this count byte, Region273 {2561, 1}.
        /// </summary>
        internal uint[] WpaCountRange { get { return this.Region273; } }
        /// <summary>
        /// One slot is mapped: the SSID at 2562 to 2594 and the PSK at 2595 to 2626.
        /// </summary>
        internal uint[] SsidRange { get { return this.Region338; } }
        internal uint[] WpaPskRange { get { return this.Region340; } }
        // No loader sets a region for the numeric network fields.
        internal readonly uint[] NetworkConfigRange = new uint[2];
        /// <summary>
        /// Each of these is a separate {0, 0} array, so writing into one changes neither the others
        /// nor any region.
        /// </summary>
        internal readonly uint[] IPAddressRange = new uint[2];
        internal readonly uint[] NetMaskRange = new uint[2];
        internal readonly uint[] GatewayRange = new uint[2];
        internal readonly uint[] PrimaryDnsRange = new uint[2];
        internal readonly uint[] AlternateDnsRange = new uint[2];
        internal readonly uint[] MtuRange = new uint[2];
        internal readonly uint[] AlternateKey1Range = new uint[2];
        internal readonly uint[] AlternateKey2Range = new uint[2];
        internal readonly uint[] AlternateKey3Range = new uint[2];
        internal readonly uint[] AlternateKey4Range = new uint[2];
        internal readonly uint[] DefaultRoundsRange = new uint[2];
        internal readonly uint[] WifiPowerRange = new uint[2];
        internal readonly uint[] ReportIntervalRange = new uint[2];
        internal readonly uint[] ReportIntervalBatteryRange = new uint[2];
        // AlertSettingsMapper.ReadLogData (firmware 4, 6, 7, 8 and 12). DA control bytes as
        // WriteConfiguration writes them; the 6-byte register clock at 0 and wake time at 8; the
        // 6-byte start date at 202; the last block of the 3440-byte image starts at 3072. The
        // start-count offset is not matched to a region.
        internal uint[] FormatVersionRange { get { return this.Region101; } }
        /// <summary>
        /// These are the extended-map or firmware 4 pairs: data flags {294, 1} or {149, 1}, alert
        /// control Region181 {256, 1} or {161, 1}.
        /// </summary>
        internal uint[] DataFlagsRange { get { return this.Region085; } }
        internal uint[] AlertControlRange { get { return this.Region181; } }
        /// <summary>
        /// Region144 is {200, 1} or {160, 1}.
        /// </summary>
        internal uint[] LControlRange { get { return this.Region144; } }
        internal uint[] ChannelIdRange { get { return this.Region097; } }
        /// <summary>
        /// Region313 is unset in both the extended and firmware 4 maps, so this reads {0, 0} there.
        /// The low byte is 295 or 150, and the third byte, 241, exists in the extended map only.
        /// </summary>
        internal uint[] DAControlHighRange { get { return this.Region313; } }
        internal uint[] DAControlLowRange { get { return this.Region314; } }
        internal uint[] DAControlExtRange { get { return this.Region094; } }
        /// <summary>
        /// Region224 is {0, 6} and exists in the extended map only.
        /// </summary>
        internal uint[] LoggerDateRange { get { return this.Region224; } }
        /// <summary>
        /// Region236 is {8, 6} in the extended map.
        /// </summary>
        internal uint[] WakeTimeRange { get { return this.Region236; } }
        /// <summary>
        /// Region274 is {202, 6} in the extended map and {14, 4} for firmware 4.
        /// </summary>
        internal uint[] StartDateRange { get { return this.Region274; } }
        /// <summary>
        /// Region080 is {65, 6} and exists in the extended map only.
        /// </summary>
        internal uint[] DownloadTimeRange { get { return this.Region080; } }
        internal uint[] NumReadingsRange { get { return this.Region306; } }
        /// <summary>
        /// Region154 starts at 0 in the extended map ({0, 2} or {0, 4}) and at 64 for firmware 4.
        /// </summary>
        internal uint[] LogSizeRange { get { return this.Region154; } }
        /// <summary>
        /// Region317 is {290, 1} or {146, 1}.
        /// </summary>
        internal uint[] MaxStartsRange { get { return this.Region317; } }
        /// <summary>
        /// This array belongs only to this field and no loader sets it.
        /// </summary>
        internal readonly uint[] StartOffsetRange = new uint[2];
        /// <summary>
        /// Region299 is {296, 1} or {151, 1}.
        /// </summary>
        internal uint[] TimeZoneRange { get { return this.Region299; } }
        /// <summary>
        /// Region049 is {3072, 2}. The image ends with Region301 at 3438, so 3438 + 2 = 3440 bytes
        /// in all.
        /// </summary>
        internal uint[] PaddingEnd { get { return this.Region049; } }
        // Firmware 4 only: header end (Region197 closes the 34-byte header), clock seconds, start
        // mode (the byte UsricDevice writes as StartStatusRegister) and next start (4-byte seconds
        // at 156); the time zone is the same byte (151).
        internal uint[] ExtendedHeaderRange { get { return this.Region197; } }
        /// <summary>
        /// Region143 is {10, 4} for firmware 4.
        /// </summary>
        internal uint[] LoggerSecondsRange { get { return this.Region143; } }
        /// <summary>
        /// Region275 {153, 2} is the same array as StartStatusRegister.
        /// </summary>
        internal uint[] StartModeRange { get { return this.Region275; } }
        /// <summary>
        /// Region086 is {156, 4}.
        /// </summary>
        internal uint[] NextStartRange { get { return this.Region086; } }
        /// <summary>
        /// This is the same array as TimeZoneRange.
        /// </summary>
        internal uint[] TimeZoneV4Range { get { return this.Region299; } }
        // Six raw 16-bit limits A to F = the thresholds of the six alert groups (A to D only below
        // level 5); the alarm block starts at the level-dependent block at 256. Calibration date
        // word and install key as the calibration header holds them.
        internal uint[] cEA_LowerAlarmLimit { get { return this.Region003; } }
        /// <summary>
        /// From level 5 the thresholds are A 260, B 265, C 270, D 275, E 280 and F 285. Below level
        /// 5 they are 259, 263, 267 and 271, and E and F read {0, 0}.
        /// </summary>
        internal uint[] cEB_AcceptableAlarmLimit { get { return this.Region007; } }
        internal uint[] cEC_NormalAlarmLimit { get { return this.Region011; } }
        internal uint[] cED_AcceptableAlarmLimit { get { return this.Region015; } }
        internal uint[] cEE_HighAlarmLimit { get { return this.Region019; } }
        internal uint[] cEF_ErrorAlarmLimit { get { return this.Region022; } }
        /// <summary>
        /// Region181 is {256, 1}.
        /// </summary>
        internal uint[] cAlarmBlockStart { get { return this.Region181; } }
        /// <summary>
        /// In the extended map, Region076 is {531, 2} and Region078 is {601, 1}.
        /// </summary>
        internal uint[] cCalibratedOn { get { return this.Region076; } }
        internal uint[] cCalType { get { return this.Region078; } }
        // Checksummed segments of ReadResponse in address order (order only): 0 to 7, 16 to 31, 48
        // to 70, 80 to 90, 112 to 125 and the shutdown word at 126 (firmware 7, 8, 12), the port
        // run 128 to 187 (legacy: to 2 bytes past 184), 192 to 239, the sensor bytes 240 to 243,
        // the trailer from 1280 to the checksum at 1294; firmware 12 adds the second sensor's alert
        // groups 1248 to 1279.
        internal uint[] cPaperpower_tick { get { return this.Region084; } }
        /// <summary>
        /// Segment ends by region: Region137 {3, 5} ends at 7, Region080 {65, 6} ends at 70, and
        /// Region327 {90, 1} ends at 90. Region106 {126, 2} is the shutdown word.
        /// </summary>
        internal uint[] cCalSoftVersion { get { return this.Region137; } }
        /// <summary>
        /// Region199 is {16, 5}, and Region216, which cCalOptions returns, is {32, 2}.
        /// </summary>
        internal uint[] cCalInstalledDay { get { return this.Region199; } }
        internal uint[] cCalOptions { get { return this.Region216; } }
        /// <summary>
        /// Region068 {48, 2} opens the 48 to 70 segment.
        /// </summary>
        internal uint[] cAbsoluteWakeTime { get { return this.Region068; } }
        internal uint[] cRelativeWakeTime { get { return this.Region080; } }
        /// <summary>
        /// Region332 {80, 2} opens the 80 to 90 segment.
        /// </summary>
        internal uint[] cDetailedStatus { get { return this.Region332; } }
        internal uint[] cTripleMAdcCalC { get { return this.Region327; } }
        /// <summary>
        /// The segment runs from Region271 {112, 2} to Region106 {126, 2}. cUserConfigEnd and
        /// cDeviceShutdown are the same array.
        /// </summary>
        internal uint[] cUserConfigStart { get { return this.Region271; } }
        internal uint[] cUserConfigEnd { get { return this.Region106; } }
        internal uint[] cDeviceShutdown { get { return this.Region106; } }
        /// <summary>
        /// Region214 {128, 1} opens the port run. Region208 {186, 2} ends it at 187, and Region210
        /// {184, 2} ends the legacy form at 185.
        /// </summary>
        internal uint[] cCalChecksumPort { get { return this.Region214; } }
        internal uint[] cPortConfigEnd { get { return this.Region208; } }
        internal uint[] cLegacyPortEnd { get { return this.Region210; } }
        /// <summary>
        /// Region306 {192, 2} opens the 192 to 239 segment. cCalVect_63 and cSensorBlockStart both
        /// return Region093 {240, 1}.
        /// </summary>
        internal uint[] cCalVect_0 { get { return this.Region306; } }
        internal uint[] cCalVect_63 { get { return this.Region093; } }
        internal uint[] cSensorBlockStart { get { return this.Region093; } }
        /// <summary>
        /// Region096 is {243, 1}.
        /// </summary>
        internal uint[] cSensorBlockEnd { get { return this.Region096; } }
        /// <summary>
        /// Region150 is {1280, 2}, Region143 is {1284, 6} and Region155 is {1294, 2}.
        /// </summary>
        internal uint[] cTrailerStart { get { return this.Region150; } }
        internal uint[] cTAt10ms { get { return this.Region143; } }
        internal uint[] cCalchecksum { get { return this.Region155; } }
        /// <summary>
        /// Region023 {1249, 1} and Region044 {1277, 2} are set at every level of the extended map.
        /// </summary>
        internal uint[] cCtripStart { get { return this.Region023; } }
        internal uint[] cCalEAlarmSSIveryhi { get { return this.Region044; } }
        // Connect/WriteDeviceHeader (extended map): clock report = the 6-byte register clock,
        // status write-back register 8, fw 7 second register 32, command register 24; config words
        // readings 192, end 194, start delay 196, log interval 198, LControl 200, time zone 296,
        // file control 90, start time 202 (6 bytes), battery byte and date; the byte cleared at 293
        // is the status byte of the identity block (order only).
        internal uint[] ReportClock_OutEndPoint { get { return this.Region224; } }
        /// <summary>
        /// Region224 is {0, 6}, Region236 {8, 6} and Region243 {32, 1}; Region240 starts at
        /// HeaderLength.
        /// </summary>
        internal uint[] Report2_OutEndPoint { get { return this.Region236; } }
        internal uint[] Report1_OutEndPoint { get { return this.Region243; } }
        internal uint[] Report8_OutEndPoint { get { return this.Region240; } }
        /// <summary>
        /// The config words are at 192, 194, 196 and 198, 2 bytes each; Region144 is {200, 1} and
        /// Region299 is {296, 1}.
        /// </summary>
        internal uint[] ReportE_OutEndPoint { get { return this.Region306; } }
        internal uint[] Report5_OutEndPoint { get { return this.Region149; } }
        internal uint[] Report3_OutEndPoint { get { return this.Region276; } }
        internal uint[] ReportC_OutEndPoint { get { return this.Region156; } }
        internal uint[] Report4_OutEndPoint { get { return this.Region144; } }
        internal uint[] ReportD_OutEndPoint { get { return this.Region299; } }
        /// <summary>
        /// Region327 is {90, 1} and Region274 is {202, 6}.
        /// </summary>
        internal uint[] ReportF_OutEndPoint { get { return this.Region327; } }
        internal uint[] Report17_OutEndPoint { get { return this.Region274; } }
        /// <summary>
        /// Region191 is {2560, 1}, Region318 {2072, 4} and Region083 {293, 1}.
        /// </summary>
        internal uint[] Report16_InEndPoint { get { return this.Region191; } }
        internal uint[] Report18_InEndPoint { get { return this.Region318; } }
        internal uint[] Report2_InEndPoint { get { return this.Region083; } }
        // Checksum words: start command block (300 to 525) at 526, channel block (21 to 33) at 34,
        // the ReadResponse checksum at 1294; the 12-byte start and current time go to the trailer
        // at 1284 before that checksum is written. Counters cleared (order only).
        internal uint[] Report23_OutEndPoint { get { return this.Region315; } }
        /// <summary>
        /// Region217 {34, 2} follows the channel block 21 to 33. Region155 is {1294, 2}.
        /// </summary>
        internal uint[] Report25_OutEndPoint { get { return this.Region217; } }
        internal uint[] Report10_InEndPoint { get { return this.Region155; } }
        /// <summary>
        /// Region143 is {1284, 6}.
        /// </summary>
        internal uint[] Report0E_OutEndPoint { get { return this.Region143; } }
        /// <summary>
        /// Region139 {2050, 4}, Region098 {2062, 4} and Region190 {2054, 4} lie in the second run.
        /// </summary>
        internal uint[] Report14_OutEndPoint { get { return this.Region139; } }
        internal uint[] Report10_OutEndPoint { get { return this.Region098; } }
        internal uint[] Report0_OutEndPoint { get { return this.Region190; } }
        // The interval byte whose top bit is cleared before the start checksum is rebuilt, as
        // Product.cs does at LoggingIntervalAddress; the hold-off byte is HoldoffAddress.
        internal uint[] Report8_InEndPoint { get { return this.Region156; } }
        /// <summary>
        /// This returns the HoldoffAddress field, not a region. It shares that array and reads {0,
        /// 0} until some caller writes it.
        /// </summary>
        internal uint[] Report18_OutEndPoint { get { return this.HoldoffAddress; } }
        // Not matched to any region of the extended map (left {0, 0}): the read-command flag byte,
        // the base date, the duration limit, the hold-off partner and the firmware 7 byte.
        internal readonly uint[] Report1_InEndPoint = new uint[2];
        /// <summary>
        /// Each of these is a separate {0, 0} array.
        /// </summary>
        internal readonly uint[] Report7_InEndPoint = new uint[2];
        internal readonly uint[] ReportB_InEndPoint = new uint[2];
        internal readonly uint[] Report13_InEndPoint = new uint[2];
        internal readonly uint[] Report20_OutEndPoint = new uint[2];
        // Firmware 2 and 5 store the start CRC at this address (Region282). TicDevice2 (firmware
        // 11, the only map with Region322) checksums from it to the start delay against the CRC
        // at 448, so there the range starts after that CRC.
        internal uint[] StartCommandAddress { get { return this.Region322[1] != 0 ? this.Region048 : this.Region282; } }

        // AlertSettingsMapper.SensorTables.cs (firmware 4, 6, 7, 8, 12: extended map and firmware 4 map)
        // Alert slots: the 2-byte threshold of each group; from level 5 the groups are 1 + 2 + 2
        // bytes, so slot i is 5 * i on. Below level 5 and for firmware 4 only the first two slots.
        internal uint[] AlertLevelAddress { get { return this.Region003; } }
        /// <summary>
        /// The second slot is {263, 2} below level 5, {265, 2} from level 5, {174, 2} for firmware
        /// 4 and {63, 2} for firmware 5. The getters do not check the level, so a caller's slot
        /// arithmetic must match the loaded layout.
        /// </summary>
        internal uint[] SecondAlertLevelAddress { get { return this.Region007; } }
        /// <summary>
        /// Region025 is {1252, 2}.
        /// </summary>
        internal uint[] Sensor2AlertLevelAddress { get { return this.Region025; } }
        // Conversion table: id, count (1 byte each), step, cal count, max, min (2 bytes each), then
        // 2-byte entries; the second sensor's copy at 3184 is each region's successor.
        internal uint[] TableIdAddress { get { return this.Region288; } }
        /// <summary>
        /// Extended map: count 641, step 642, cal count 644, max 646, min 648 and entries 650.
        /// Firmware 4 sets none of them.
        /// </summary>
        internal uint[] EntryCountAddress { get { return this.Region195; } }
        internal uint[] StepAddress { get { return this.Region074; } }
        internal uint[] CalCountAddress { get { return this.Region304; } }
        internal uint[] MaxValueAddress { get { return this.Region070; } }
        internal uint[] MinValueAddress { get { return this.Region278; } }
        internal uint[] TableDataAddress { get { return this.Region046; } }
        /// <summary>
        /// Each Sensor2 start is the first sensor's start plus 2544: 640 becomes 3184, 641 becomes
        /// 3185, and 650 becomes 3194.
        /// </summary>
        internal uint[] Sensor2TableIdAddress { get { return this.Region289; } }
        internal uint[] Sensor2EntryCountAddress { get { return this.Region196; } }
        internal uint[] Sensor2StepAddress { get { return this.Region075; } }
        internal uint[] Sensor2CalCountAddress { get { return this.Region305; } }
        internal uint[] Sensor2MaxValueAddress { get { return this.Region071; } }
        internal uint[] Sensor2MinValueAddress { get { return this.Region279; } }
        internal uint[] Sensor2TableDataAddress { get { return this.Region047; } }
        // Corrections right after the calibration points: header, install key, 3-byte items.
        internal uint[] CalHeaderAddress { get { return this.Region334; } }
        /// <summary>
        /// Extended map: count 600, key 601, and 30 bytes of corrections at 602 to 631, ten 3-byte
        /// items.
        /// </summary>
        internal uint[] CalInstallKeyAddress { get { return this.Region078; } }
        internal uint[] CalDataAddress { get { return this.Region295; } }
        /// <summary>
        /// Region198 is {300, 16} and Region333 is {316, 160}.
        /// </summary>
        internal uint[] PasswordAddress { get { return this.Region198; } }
        internal uint[] UserInfoAddress { get { return this.Region333; } }
        // AlertSettingsMapper.Readings.cs and AlertSettingsMapper.PdfConfig.cs (extended map PDF settings)
        // PDF block 131 to 191 in the order the writer stores it: options, chart scaling, chart
        // options, chart max and min words, 16-byte password and brand, 4-byte MKT delta H, logo
        // id, type and address. From the logo size on the match is by order only.
        internal uint[] PdfOptions { get { return this.Region212; } }
        /// <summary>
        /// ChartYAxisScaling and ChartScaling are one array, Region204 {133, 1}. Likewise
        /// ChartYAxisMax and ChartUpperLimit share Region202 {136, 2}, and ChartYAxisMin and
        /// ChartLowerLimit share Region203 {138, 2}.
        /// </summary>
        internal uint[] ChartYAxisScaling { get { return this.Region204; } }
        internal uint[] ChartScaling { get { return this.Region204; } }
        /// <summary>
        /// Region201 is {135, 1}.
        /// </summary>
        internal uint[] ChartOptions { get { return this.Region201; } }
        internal uint[] ChartYAxisMax { get { return this.Region202; } }
        internal uint[] ChartUpperLimit { get { return this.Region202; } }
        internal uint[] ChartYAxisMin { get { return this.Region203; } }
        internal uint[] ChartLowerLimit { get { return this.Region203; } }
        /// <summary>
        /// Region213 {140, 16} is followed by Region200 {156, 16}, covering 140 to 171.
        /// </summary>
        internal uint[] PdfPassword { get { return this.Region213; } }
        internal uint[] BrandName { get { return this.Region200; } }
        /// <summary>
        /// Region211 is {172, 4}.
        /// </summary>
        internal uint[] MktDeltaH { get { return this.Region211; } }
        /// <summary>
        /// Region207 is at 176, Region206 at 177 and Region205 at {178, 2}.
        /// </summary>
        internal uint[] LogoId { get { return this.Region207; } }
        internal uint[] LogoFileType { get { return this.Region206; } }
        internal uint[] LogoAddress { get { return this.Region205; } }
        /// <summary>
        /// Region210 is {184, 2} and Region208 is {186, 2}. Region209 {180, 4} sits between the
        /// logo address and the size.
        /// </summary>
        internal uint[] LogoSize { get { return this.Region210; } }
        internal uint[] FileControl { get { return this.Region208; } }
        /// <summary>
        /// ReportSignature and ConfigFlags both return Region214 {128, 1}, which comes before the
        /// PDF block at 131.
        /// </summary>
        internal uint[] ReportSignature { get { return this.Region214; } }
        internal uint[] ConfigFlags { get { return this.Region214; } }
        // The signed quarter-hour time zone byte the device settings use.
        internal uint[] TimeZone { get { return this.Region299; } }
        // Bit 7 of each channel's calibration header marks a recalibration.
        internal uint[] RecalibratedFlag { get { return this.Region192; } }
        /// <summary>
        /// Region192 is {533, 1} and Region193 is {3077, 1}. For a header byte such as 0x8F, value
        /// &amp; 0x80 is non-zero, so it counts as recalibrated.
        /// </summary>
        internal uint[] RecalibratedFlag2 { get { return this.Region193; } }
        // Order only: the register run of the extended map ends with Region243 at 32.
        internal uint[] ConfigBlock { get { return this.Region243; } }
        // The CRC of a partial last sector: the 2-byte word of the trailer after the stop pointer,
        // count and 6-byte time (1280 to 1289), as firmware 4 keeps it beside its header.
        internal uint[] LastSectorCrc { get { return this.Region215; } }
        // 4 seconds bytes and 5 zero bytes: the indicator block at 16 (fw 1 to 5 register run);
        // the extended and firmware 4 maps have none and keep the start time at Region274.
        internal uint[] StartTimeAddress { get { return this.Region245[1] != 0 ? this.Region245 : this.Region274; } }
        // TemperatureProtocolBase.cs (firmware 1)
        // Region097 is the variant-dependent field (bytes 30-31 below format 2, byte 31 from it):
        // the archive info SetChannelMode clears and then rewrites with the channel ID.
        internal uint[] cArchiveInfo { get { return this.Region097; } }
        // The format byte ReadDevice and the file loader pass back as the variant; the data flags.
        internal uint[] cFormatVersion { get { return this.Region101; } }
        /// <summary>
        /// For firmware 1, Region101 is {72, 1} and Region085 is {73, 1}.
        /// </summary>
        internal uint[] cDataFlags { get { return this.Region085; } }
        // 57 to 63: alert control, two delays, ADC upper and lower words; log info word at 64. The
        // temperature words at 84 and 86 (as SensorLoggerBase's layout for firmware 3).
        internal uint[] sAlertCtl { get { return this.Region055; } }
        /// <summary>
        /// Region053 is {58, 1} and Region052 is {59, 1} for firmware 1 and 3.
        /// </summary>
        internal uint[] sConsecAlertDelay { get { return this.Region053; } }
        internal uint[] sNonConsecAlertDelay { get { return this.Region052; } }
        /// <summary>
        /// Region324 is {60, 2} and Region174 is {62, 2}.
        /// </summary>
        internal uint[] sUpperAlert { get { return this.Region324; } }
        internal uint[] sLowerAlert { get { return this.Region174; } }
        /// <summary>
        /// Region323 {84, 2} and Region173 {86, 2} come right after the password at 78 to 83.
        /// </summary>
        internal uint[] sUpperAlertTemp { get { return this.Region323; } }
        internal uint[] sLowerAlertTemp { get { return this.Region173; } }
        /// <summary>
        /// Region048 is {64, 2}.
        /// </summary>
        internal uint[] sLogInfo { get { return this.Region048; } }
        // Start CRC at 128 over the word at 64 and 130 to 191 (calibration header: a nibble above 7
        // marks recalibration, then the 4-byte points); config CRC at 126 over the settings from
        // 66.
        internal uint[] iStartChecksum { get { return this.Region282; } }
        /// <summary>
        /// Region192 is {130, 1} and Region076 is {190, 2}.
        /// </summary>
        internal uint[] sStartDateTime { get { return this.Region192; } }
        internal uint[] sStartOffset { get { return this.Region076; } }
        /// <summary>
        /// Region315 is {126, 2} and Region316 is {66, 1}.
        /// </summary>
        internal uint[] iOffsetChecksum { get { return this.Region315; } }
        internal uint[] sSettingsStart { get { return this.Region316; } }
        // Weak: by analogy with the firmware 5 alarm CRC segments (16 to 35, then up to the
        // password).
        internal uint[] sAcdStart { get { return this.Region199; } }
        /// <summary>
        /// Region149 is {36, 2} and Region198 is {78, 6}; Region199 is {16, 5}.
        /// </summary>
        internal uint[] sAcdEnd { get { return this.Region149; } }
        internal uint[] sSettingsEnd { get { return this.Region198; } }
        // CalibrationReaderBase.Programming.cs
        // The register run of firmware 1 to 5: 4-byte clock at 16, 3-byte start at 20, two bytes;
        // the FrameFlags status byte at 25.
        internal uint[] IndicatorAddress { get { return this.Region245; } }
        /// <summary>
        /// Region223 {25, 1} follows the checksum bytes at 23 and 24.
        /// </summary>
        internal uint[] StartStatusAddress { get { return this.Region223; } }
        // The status byte (StatusFlags, bit 0x80 = logging) and the signed quarter-hour time zone.
        internal uint[] StatusAddress { get { return this.Region175; } }
        /// <summary>
        /// Region299 is at 74, 75 or 78 for firmware 1, 2 and 5.
        /// </summary>
        internal uint[] TimeZoneAddress { get { return this.Region299; } }
        // Start of the log = size of the configuration image.
        internal uint[] MemorySize { get { return this.Region154; } }
        // An interval byte above 128 loses its top bit and the start CRC is rebuilt (as
        // Product.cs).
        internal uint[] PresetStatusAddress { get { return this.Region156; } }
        /// <summary>
        /// For example, an interval byte of 133 (0x85) becomes 5. The rebuilt CRC goes to
        /// Region282, which is 128 for firmware 1, 3 and 5.
        /// </summary>
        internal uint[] PresetChecksumAddress { get { return this.Region282; } }
        // Firmware 2: the humidity calibration version byte (130, flags in its top two bits) and
        // the stop-command CRC at 128.
        internal uint[] LegacyPresetStatusAddress { get { return this.Region102; } }
        /// <summary>
        /// For firmware 2, Region102 is {130, 1} and Region105 is {128, 2}. Region306 is the
        /// readings limit word.
        /// </summary>
        internal uint[] LegacyPresetChecksumAddress { get { return this.Region105; } }
        internal uint[] ReadingsLimitAddress { get { return this.Region306; } }
        // Weak: readings written.
        internal uint[] RecordCountAddress { get { return this.Region157; } }
        // Firmware 3 battery: counter byte at 9 (units of 10), install date word at 12 (0.137 per
        // day), base date word at 76 (0.576 per day).
        internal uint[] BatteryCounterAddress { get { return this.Region065; } }
        /// <summary>
        /// Worked example for firmware 3: a value of 7 at byte 9 stands for 70, in units of 10.
        /// Region056 {12, 2} and Region275 {76, 2} are the two date words.
        /// </summary>
        internal uint[] MinTimeRange { get { return this.Region056; } }
        internal uint[] MaxTimeRange { get { return this.Region275; } }
        /// <summary>
        /// This array belongs only to this field and no loader sets it; PreStartAddress below is
        /// another such array.
        /// </summary>
        internal readonly uint[] ElapsedTimeAddress = new uint[2];
        // The register-run byte at 25 that the start writes its code to; stopping clears it.
        internal uint[] LoggingFlagAddress { get { return this.Region223; } }
        internal readonly uint[] PreStartAddress = new uint[2];
        // TemperatureHumidityLogger.cs (firmware 12)
        // USricRawAlerts[i] = the threshold word of alert group i; _2 = the second sensor's groups.
        internal uint[] UpperCurrentAlert { get { return this.Region003; } }
        /// <summary>
        /// Level 12 takes the six-group branch, so after UpperCurrentAlert's 260 these are 265,
        /// 270, 275, 280 and 285. The _2 names are the second sensor's 1252, 1257, 1262, 1267, 1272
        /// and 1277.
        /// </summary>
        internal uint[] LowerCurrentAlert { get { return this.Region007; } }
        internal uint[] UpperMinMaxLimit { get { return this.Region011; } }
        internal uint[] UpperNonConsecLimit { get { return this.Region015; } }
        internal uint[] UpperConsecLimit { get { return this.Region019; } }
        internal uint[] LowerConsecLimit { get { return this.Region022; } }
        internal uint[] UpperCurrentAlert_2 { get { return this.Region025; } }
        internal uint[] LowerCurrentAlert_2 { get { return this.Region029; } }
        internal uint[] UpperMinMaxLimit_2 { get { return this.Region033; } }
        internal uint[] UpperNonConsecLimit_2 { get { return this.Region037; } }
        internal uint[] UpperConsecLimit_2 { get { return this.Region041; } }
        internal uint[] LowerConsecLimit_2 { get { return this.Region044; } }
        // Calibration date word and install key of each channel (second channel from 3072).
        internal uint[] HexSensorCalData { get { return this.Region076; } }
        /// <summary>
        /// The second channel is the first plus 2544: the date moves from 531 to 3075 and the key
        /// from 601 to 3145.
        /// </summary>
        internal uint[] HexSensorCalData_2 { get { return this.Region077; } }
        internal uint[] KeyInstance { get { return this.Region078; } }
        internal uint[] KeyInstance2 { get { return this.Region079; } }
        // [1] is the reading size: 2, or 4 for level 12.
        internal uint[] TestSignature { get { return this.Region154; } }
        // CalibrationReaderBase.CalibrationRead.cs
        // Calibration date; firmware 5 ADC count word, battery tempco and count bytes; conversion
        // table cal count.
        internal uint[] CalMetaDataOffset { get { return this.Region076; } }
        /// <summary>
        /// Region048 is {130, 2} for firmware 5.
        /// </summary>
        internal uint[] ADCTempCalOffset { get { return this.Region048; } }
        /// <summary>
        /// Region064 is {188, 1} and Region063 is {189, 1}.
        /// </summary>
        internal uint[] BattCalTempcoOffset { get { return this.Region064; } }
        internal uint[] BattCalCountOffset { get { return this.Region063; } }
        /// <summary>
        /// Region304 is at 196, 516 or 644.
        /// </summary>
        internal uint[] CorrCalmetaDataOffset { get { return this.Region304; } }
        // Firmware 2 humidity calibration: table control 164, version byte 130, date word 162.
        internal uint[] TableControlOffset { get { return this.Region134; } }
        /// <summary>
        /// Region102 is {130, 1} and Region131 is {162, 2}, for firmware 2 only.
        /// </summary>
        internal uint[] HumCalVersionOffset { get { return this.Region102; } }
        internal uint[] HumCalDateOffset { get { return this.Region131; } }
        // Day records: 20 bytes from 1024 (fw 9, 10), 6 bytes from 768 (fw 11, at most 1096).
        internal uint[] MemBaseOffset { get { return this.Region090; } }
        /// <summary>
        /// Region154 is unset for firmware 9 to 11, so the record length there comes from
        /// Region090[1], 20 or 6.
        /// </summary>
        internal uint[] RecordLengths { get { return this.Region154; } }
        // Register run: base section from 16, ramp section 16 bytes from 48 (to 0x40), header end
        // at Region240 (the start the loader takes from AlertSettingsMapper.HeaderLength).
        internal uint[] BaseHeaderSectionLength { get { return this.Region245; } }
        /// <summary>
        /// Region221 is {48, 1}: 48 + 16 = 64, which is 0x40.
        /// </summary>
        internal uint[] RampHeaderSectionOffset { get { return this.Region221; } }
        /// <summary>
        /// Region240 is 204 for firmware 3 and 234 for 5. Firmware 1 and 2 leave it {0, 0}.
        /// </summary>
        internal uint[] HeaderLength { get { return this.Region240; } }
        // The two running checksum bytes of the active end (24 and 23 in the fw 1 to 5 register
        // run, the FullChecksumLow/HighRegister pair of firmware 4).
        internal uint[] StartKeyOffset { get { return this.Region233; } }
        /// <summary>
        /// Region234 is 23 for firmware 1 to 5 and 46 for firmware 4. Region233 is 24 and 45
        /// respectively.
        /// </summary>
        internal uint[] StopKeyOffset { get { return this.Region234; } }
        // AlertSettingsMapper.ReadingCount.cs (extended map second run from 2048)
        // Five 4-byte fields from 2050 in the order ReadConfigFromMemory reads them.
        internal uint[] ExtendedFlagRange { get { return this.Region139; } }
        /// <summary>
        /// The fields are at 2050, 2054, 2058, 2062 and 2066, 4 bytes each. The five end at 2069,
        /// before the start command word at 2070.
        /// </summary>
        internal uint[] StartIndexRange { get { return this.Region190; } }
        internal uint[] EndIndexRange { get { return this.Region104; } }
        internal uint[] ReadingsWrittenRange { get { return this.Region098; } }
        internal uint[] ReadingLimitRange { get { return this.Region054; } }
        // Words around them: flags at 2048, start command at 2070; 4-byte battery date and drain.
        internal uint[] ClearFlagsRange { get { return this.Region189; } }
        /// <summary>
        /// Region188 is {2070, 2}, Region318 {2072, 4} and Region319 {2076, 4}.
        /// </summary>
        internal uint[] StartCommandRange { get { return this.Region188; } }
        internal uint[] BatteryDateRange { get { return this.Region318; } }
        internal uint[] BatteryDrainRange { get { return this.Region319; } }
        // The battery byte (units of 10) and the stored baseline (absent from the extended map).
        internal uint[] BatteryRemainingRange { get { return this.Region065; } }
        /// <summary>
        /// Region063 is unset in the extended map, where Region065 is {51, 1}.
        /// </summary>
        internal uint[] BatteryInitialRange { get { return this.Region063; } }
        // Last and first reading times (6 bytes in the extended map, 4 in the others).
        internal uint[] LastReadingTimeRange { get { return this.Region143; } }
        /// <summary>
        /// Region274 is 6 bytes at 202 in the extended map, and 4 bytes at 49 or 14 in the other
        /// maps that set it.
        /// </summary>
        internal uint[] FirstReadingTimeRange { get { return this.Region274; } }
        internal uint[] ReadingSize { get { return this.Region154; } }
        // CalibrationReaderBase.Sensors.cs
        internal uint[] CalDate { get { return this.Region076; } }
        // Install key slot = base + 4 * count, key at + 1 (as LoadCalibrationTable): the points and
        // the header byte that holds the count.
        internal uint[] CalInstallKey { get { return this.Region050; } }
        /// <summary>
        /// Region192 is the count byte. With firmware 1 the install key rule gives 131 + 4 * 10 =
        /// 171.
        /// </summary>
        internal uint[] Oem { get { return this.Region192; } }
        /// <summary>
        /// Region053 and Region052 are set only by firmware 1 and 3, at 58 and 59.
        /// </summary>
        internal uint[] ConsecAlertDelay { get { return this.Region053; } }
        internal uint[] NonConsAlertDelay { get { return this.Region052; } }
        /// <summary>
        /// These eight are separate {0, 0} arrays that no loader sets.
        /// </summary>
        internal readonly uint[] First_beta_byte = new uint[2];
        internal readonly uint[] Last_beta_byte = new uint[2];
        internal readonly uint[] Sensor0_type = new uint[2];
        internal readonly uint[] Sensor1_type = new uint[2];
        internal readonly uint[] Sensor0_type_override = new uint[2];
        internal readonly uint[] Sensor_config = new uint[2];
        internal readonly uint[] num_log_blocks = new uint[2];
        internal readonly uint[] num_sys_blocks = new uint[2];
        // AlertSettingsMapper.cs
        // The four checksummed blocks: 528 to 637 (checked at 638), 640 to 893 (894), the second
        // channel's 3072 to 3181 (3182); firmware 4: 64 to 125 (126).
        internal uint[] PasswordStart { get { return this.Region048; } }
        /// <summary>
        /// In the extended map, 528 to 637 is checked at 638, 640 to 893 at 894, and 3072 to 3181
        /// at 3182. Firmware 4 uses Region048 {64, 2} and Region282 {126, 2}.
        /// </summary>
        internal uint[] PasswordChecksum { get { return this.Region282; } }
        internal uint[] UserInfoStart { get { return this.Region288; } }
        internal uint[] UserInfoChecksum { get { return this.Region300; } }
        internal uint[] ChannelInfoStart { get { return this.Region049; } }
        internal uint[] ChannelInfoChecksum { get { return this.Region283; } }
        /// <summary>
        /// In the extended map these are {51, 1} and unset. For firmware 4 they are {139, 1} and
        /// {12, 2}.
        /// </summary>
        internal uint[] BatteryCapacityAddress { get { return this.Region065; } }
        internal uint[] RatedCapacityAddress { get { return this.Region063; } }
        // Weak: the 4-byte currents after the battery date and drain.
        internal uint[] SleepCurrentRange { get { return this.Region320; } }
        /// <summary>
        /// Region321 is {2084, 4}; Region320 is {2080, 4}.
        /// </summary>
        internal uint[] ActiveCurrentRange { get { return this.Region321; } }
        // CalibrationReaderBase.MemoryRead.cs
        internal uint[] LastReadingRange { get { return this.Region143; } }
        internal uint[] StartReadingRange { get { return this.Region274; } }
        // Firmware 9 to 11 read the image up to the day records.
        internal uint[] RecordMemorySize { get { return this.Region090; } }
        // Weak: firmware 9 and up, 4-byte time at register 2 and the record time after it.
        internal uint[] CurrentTimeRange { get { return this.Region237; } }
        /// <summary>
        /// Region238 is {6, 2} for firmware 9 and 10, {6, 4} for 11 and {2, 4} for firmware 4.
        /// </summary>
        internal uint[] LastRecordTimeRange { get { return this.Region238; } }
        // Firmware 12: the 6-byte date at register 0.
        internal uint[] StartTimeRange { get { return this.Region224; } }
        // The 0x570-byte block read after padding to 0x800: 2048 to 3439.
        internal uint[] ExtendedDataAddress { get { return this.Region189; } }
        // The same key pair as StartKeyOffset and StopKeyOffset (the same check-byte formula).
        internal uint[] ChecksumRegisterA { get { return this.Region233; } }
        /// <summary>
        /// These are the same arrays as StartKeyOffset and StopKeyOffset.
        /// </summary>
        internal uint[] ChecksumRegisterB { get { return this.Region234; } }
        // CalibrationReaderBase.UserMemory.cs
        // Count and index bytes before the 30 x 8-byte day ring (Region090), fw 5 and extended map.
        internal uint[] DayStatsCountAddress { get { return this.Region082; } }
        /// <summary>
        /// The count and index are {448, 1} and {449, 1} for firmware 5, and {992, 1} and {993, 1}
        /// in the extended map.
        /// </summary>
        internal uint[] DayStatsIndexAddress { get { return this.Region194; } }
        internal uint[] CodePageAddress { get { return this.Region183; } }
        internal uint[] RecordLayout { get { return this.Region154; } }
        /// <summary>
        /// These five are separate {0, 0} arrays.
        /// </summary>
        internal readonly uint[] EndPointerAddress = new uint[2];
        internal readonly uint[] SavedEndPointerAddress = new uint[2];
        internal readonly uint[] ReadPointerAddress = new uint[2];
        internal readonly uint[] PrimaryBlockCountAddress = new uint[2];
        internal readonly uint[] SecondaryBlockCountAddress = new uint[2];
        // DraveFenHandle.Reports.cs
        // Checksum words: config (ReadResponse), start and stop (GetDeviceData bytes 2-3 and 6-7;
        // firmware 2 stop at 128), firmware 12 read and write commands, firmware 8 WiFi payload.
        internal uint[] AlarmHighAddress { get { return this.Region315; } }
        /// <summary>
        /// Region282 is the start checksum and Region300 the conversion checksum. Region105 is
        /// {128, 2} for firmware 2.
        /// </summary>
        internal uint[] AlarmLowAddress { get { return this.Region282; } }
        internal uint[] SecondaryLimitAddress { get { return this.Region300; } }
        internal uint[] HaxoLimitAddress { get { return this.Region105; } }
        /// <summary>
        /// Region283 {3182, 2} and Region301 {3438, 2} are the second channel's calibration and
        /// table checksums.
        /// </summary>
        internal uint[] CalibrationInAddress { get { return this.Region283; } }
        internal uint[] CalibrationOutAddress { get { return this.Region301; } }
        /// <summary>
        /// Region336 {2548, 2} is the WiFi payload checksum.
        /// </summary>
        internal uint[] HumidityCalibrationAddress { get { return this.Region336; } }
        // The only region the firmware 247 profile sets.
        internal uint[] FileChannelAddress { get { return this.Region240; } }
        // CalibrationReaderBase.CalibrationTables.cs
        internal uint[] CalibrationHeaderAddress { get { return this.Region192; } }
        internal uint[] CalibrationTableAddress { get { return this.Region050; } }
        internal uint[] ConversionTableAddress { get { return this.Region046; } }
        /// <summary>
        /// Region074 step, Region304 cal count, Region070 max and Region278 min sit at 194, 196,
        /// 198 and 200 for firmware 5.
        /// </summary>
        internal uint[] StepRange { get { return this.Region074; } }
        internal uint[] CalCountRange { get { return this.Region304; } }
        internal uint[] MaxValueRange { get { return this.Region070; } }
        internal uint[] MinValueRange { get { return this.Region278; } }
        // DraveFen.SDK.DraveFenIO.Product.cs
        // Status byte, interval byte, start-delay word, the register-run status byte, config CRC.
        internal uint[] Sensor1ConfigAddress { get { return this.Region175; } }
        /// <summary>
        /// Region156 is the interval and Region276 the start delay.
        /// </summary>
        internal uint[] LoggingIntervalAddress { get { return this.Region156; } }
        internal uint[] DelayedStartAddress { get { return this.Region276; } }
        /// <summary>
        /// Region223 is {25, 1}, for firmware 1, 2, 3 and 5 only.
        /// </summary>
        internal uint[] LogMessageAddress { get { return this.Region223; } }
        internal uint[] ChannelAlarmsAddress { get { return this.Region315; } }
        // Weak: the 4-byte start offset.
        internal uint[] OffsetStartAddress { get { return this.Region274; } }
        // Stop writes 0 to the byte at 25 that WriteDeviceHeader gives the log message.
        internal uint[] LoggingControlAddress { get { return this.Region223; } }
        // DraveFenHandle.ProductInfo.cs
        // The same blocks as DraveFenHandle.cs: channel info (15 bytes read on a version 5 channel,
        // product ID at bytes 11-12), 6-byte info block at Region083 or Region101; firmware 9 to 11
        // product byte; firmware 12 reads 5 bytes from 31 with the product ID in bytes 1-2.
        internal uint[] ChannelInfoSection { get { return this.Region142; } }
        /// <summary>
        /// Version 5 channel example: 15 bytes from 21 end at 35, and bytes 11 and 12 of them are
        /// 32 and 33, which is Region216 {32, 2} in the extended map.
        /// </summary>
        internal uint[] InformationSection { get { return this.Region083; } }
        internal uint[] InformationSecondSection { get { return this.Region101; } }
        internal uint[] LPAddr { get { return this.Region216; } }
        internal uint[] ExtendedInfoSection { get { return this.Region097; } }
        internal uint[] PasswordLocation { get { return this.Region198; } }
        /// <summary>
        /// Region183 is the code page byte, set in every map.
        /// </summary>
        internal uint[] PasswordCodePageLocation { get { return this.Region183; } }
        // CalibrationReaderBase.Initialization.cs
        // The calibration header: its count nibble is the 9 or 10 the check accepts.
        internal uint[] MeasurementSize { get { return this.Region192; } }
        /// <summary>
        /// Region317 is the max-starts byte.
        /// </summary>
        internal uint[] MaximumStartsAllowed { get { return this.Region317; } }
        internal readonly uint[] CurrentDateAndTime = new uint[2];
        internal readonly uint[] L = new uint[2];
        internal readonly uint[] LastCalibrationADCSystemAddress = new uint[2];
        internal readonly uint[] MainLogPointerAddressBank0 = new uint[2];
        internal readonly uint[] MainLogPointerAddressBank1 = new uint[2];
        // CalibrationReaderBase.Configuration.cs
        // DA control bytes 1 to 3: Region094 (firmware 8) and the byte views Region313/Region314 of
        // Region045.
        internal uint[] DAControl1Address { get { return this.Region094; } }
        /// <summary>
        /// Firmware 5 example: Region045 {14, 2} spans bytes 14 and 15, and Region313 {14, 1} and
        /// Region314 {15, 1} reach each byte on its own.
        /// </summary>
        internal uint[] DAControl2Address { get { return this.Region313; } }
        internal uint[] DAControl3Address { get { return this.Region314; } }
        internal uint[] DataFlagsAddress { get { return this.Region085; } }
        internal uint[] ChannelIdAddress { get { return this.Region097; } }
        internal uint[] MaxStartsAddress { get { return this.Region317; } }
        // DraveFenHandle.cs
        // Firmware 1, 3, 5: 6 bytes from Region083 (product nibble, format byte at 2, data flags at
        // 3, sensor byte at 5); firmware 2 has no Region083 and starts at Region101. Firmware 6 to
        // 8: 15 bytes from Region142, product ID at bytes 11-12 (Region216). Firmware 9 to 11:
        // 1-byte ID.
        internal uint[] IdentityReport { get { return this.Region083; } }
        /// <summary>
        /// Region083 is at 70 for firmware 1 and 3, 75 for 5 and 293 in the extended map. Firmware
        /// 2 has none and uses Region101 {70, 1}.
        /// </summary>
        internal uint[] AltIdentityReport { get { return this.Region101; } }
        internal uint[] ConfigReport { get { return this.Region142; } }
        internal uint[] ProductReport { get { return this.Region216; } }
        // 5 bytes in every map: 4 bytes plus 2 digits, as both callers decode it.
        internal uint[] SerialReport { get { return this.Region199; } }
        // CalibrationReaderBase.DeviceWrite.cs
        // Firmware 2 keeps the temperature and humidity dates at 131 and 162 and the humidity CRC
        // at 128; the others keep the date word Region076.
        internal uint[] CalibrationDateAddress { get { return this.Region076[1] != 0 ? this.Region076 : this.Region290; } }
        /// <summary>
        /// CalibrationDateAddress tests Region076[1]: firmware 1 gets {190, 2}, while firmware 2,
        /// with Region076 unset, falls back to Region290 {131, 2}. Region131 {162, 2} is firmware
        /// 2's second date.
        /// </summary>
        internal uint[] SecondaryCalibrationDateAddress { get { return this.Region131; } }
        /// <summary>
        /// Region105 is {128, 2}, for firmware 2 only.
        /// </summary>
        internal uint[] StopCommandAddress { get { return this.Region105; } }
        // The second run of the extended map, written from 2048 up to 3440.
        internal uint[] RapidAreaAddress { get { return this.Region189; } }
        /// <summary>
        /// This array belongs only to this field and is {0, 0}; Region189 {2048, 2} starts the
        /// second run.
        /// </summary>
        internal readonly uint[] PageEraseAddress = new uint[2];
        // DraveFenHandle.cs (root)
        // {log start, record size}: 2-byte records, 4 for the 2-channel firmware 2 and level 12.
        internal uint[] LogLayout { get { return this.Region154; } }
        // Firmware 1, 3, 5 read 6 bytes from Region083, firmware 2 from Region101; the data flags
        // byte (bit 4 = LEASED_TRIPS) lies inside them, and is read alone for firmware 6 to 8 and
        // 12.
        internal uint[] StatusLocation { get { return this.Region083; } }
        /// <summary>
        /// In firmware 1, the data flags are byte 3 (73) of the block at 70; in firmware 2 they are
        /// byte 4 (74) of the block at 70. LEASED_TRIPS is flags &amp; 0x10.
        /// </summary>
        internal uint[] FallbackStatusLocation { get { return this.Region101; } }
        /// <summary>
        /// Region085 is read on its own for the extended map ({294, 1}) and for firmware 4 ({149,
        /// 1}).
        /// </summary>
        internal uint[] FlagsLocation { get { return this.Region085; } }
        // Firmware 8: the 30 x 8-byte day ring from 1000 ends at 1240, where Region308 starts.
        internal uint[] ExtendedLayout { get { return this.Region308; } }
        // DraveFenHandle.ConnectByType.cs
        // As DraveFenHandle.FileLoading.cs; header byte 4 = the status byte.
        internal uint[] Capabilities { get { return this.Region216; } }
        internal uint[] DRevolutionLookup { get { return this.Region083; } }
        internal uint[] TemperatureIndexLookup { get { return this.Region101; } }
        internal uint[] ErrorDetectLookup { get { return this.Region175; } }
        // CalibrationReaderBase.MemoryHelpers.cs
        internal uint[] MemoryLayout { get { return this.Region154; } }
        // The stored CRC of ReadResponse.
        internal uint[] SignatureOffset { get { return this.Region315; } }
        /// <summary>
        /// These are separate {0, 0} arrays.
        /// </summary>
        internal readonly uint[] TimestampHighOffset = new uint[2];
        internal readonly uint[] TimestampRange = new uint[2];
        // McfDevices30.cs
        // Weak: the lease word of the firmware 4 map.
        internal uint[] LeaseRange { get { return this.Region217; } }
        internal readonly uint[] BatteryThresholdAddress = new uint[2];
        // The hold-off byte (1 to 15 = prioritise coms) that Configure writes as
        // Report18_OutEndPoint (10 or 0); no loader sets it.
        internal readonly uint[] HoldoffAddress = new uint[2];
        // DraveFenHandle.FileLoading.cs
        // The file loader repeats ReadDevice: product byte or word (Region216), else the 6-byte
        // block at Region083 or Region101, whose byte is also the firmware 1 variant.
        internal uint[] fp_ProductID { get { return this.Region216; } }
        /// <summary>
        /// Region083 and Region101, as in IdentityReport and AltIdentityReport.
        /// </summary>
        internal uint[] fp_ExtendedProductID { get { return this.Region083; } }
        internal uint[] fp_BootCode_appRun { get { return this.Region101; } }
        // CalibrationReaderBase.Readings.cs
        internal uint[] RecalibrationFlagAddresses { get { return this.Region192; } }
        // Firmware 2: bits 0x40 and 0x80 of the humidity calibration version byte.
        internal uint[] AlternateFlagAddresses { get { return this.Region102; } }
        // DraveFenHandle.Initialize.cs
        internal uint[] AddressSize { get { return this.Region199; } }
        // CalibrationReaderBase.ReadingCount.cs
        internal uint[] Parameters { get { return this.Region154; } }
        // DeviceFileFormat.cs
        internal readonly uint[] ReverseRangeBounds = new uint[2];
        #endregion
        /// <summary>
        /// Allocates every region, then picks at most one loader by firmware number and revision
        /// ceiling, and sets supported to true only when a loader ran. variant is used only by
        /// LoadFirmware1Map; its default of 255 selects the variant-2 layout. Any other combination
        /// leaves all regions {0, 0} (firmware 247 aside) and supported false.
        /// </summary>
        internal FirmwareProfile(byte firmware, byte revision, ref bool supported, byte variant = 255)
        {
            // Every region must exist before any loader runs. Loaders assign elements rather than
            // arrays, and getters such as Alarm1Control index [1] on regions a map may never set.
            // {0, 0} is the absent marker that callers test.
            this.Region001 = new uint[2];
            this.Region002 = new uint[2];
            this.Region003 = new uint[2];
            this.Region004 = new uint[2];
            this.Region005 = new uint[2];
            this.Region006 = new uint[2];
            this.Region007 = new uint[2];
            this.Region008 = new uint[2];
            this.Region009 = new uint[2];
            this.Region010 = new uint[2];
            this.Region011 = new uint[2];
            this.Region012 = new uint[2];
            this.Region013 = new uint[2];
            this.Region014 = new uint[2];
            this.Region015 = new uint[2];
            this.Region016 = new uint[2];
            this.Region017 = new uint[2];
            this.Region018 = new uint[2];
            this.Region019 = new uint[2];
            this.Region020 = new uint[2];
            this.Region021 = new uint[2];
            this.Region022 = new uint[2];
            this.Region023 = new uint[2];
            this.Region024 = new uint[2];
            this.Region025 = new uint[2];
            this.Region026 = new uint[2];
            this.Region027 = new uint[2];
            this.Region028 = new uint[2];
            this.Region029 = new uint[2];
            this.Region030 = new uint[2];
            this.Region031 = new uint[2];
            this.Region032 = new uint[2];
            this.Region033 = new uint[2];
            this.Region034 = new uint[2];
            this.Region035 = new uint[2];
            this.Region036 = new uint[2];
            this.Region037 = new uint[2];
            this.Region038 = new uint[2];
            this.Region039 = new uint[2];
            this.Region040 = new uint[2];
            this.Region041 = new uint[2];
            this.Region042 = new uint[2];
            this.Region043 = new uint[2];
            this.Region044 = new uint[2];
            this.Region045 = new uint[2];
            this.Region046 = new uint[2];
            this.Region047 = new uint[2];
            this.Region048 = new uint[2];
            this.Region049 = new uint[2];
            this.Region050 = new uint[2];
            this.Region051 = new uint[2];
            this.Region052 = new uint[2];
            this.Region053 = new uint[2];
            this.Region054 = new uint[2];
            this.Region055 = new uint[2];
            this.Region056 = new uint[2];
            this.Region057 = new uint[2];
            this.Region058 = new uint[2];
            this.Region059 = new uint[2];
            this.Region060 = new uint[2];
            this.Region062 = new uint[2];
            this.Region061 = new uint[2];
            this.Region063 = new uint[2];
            this.Region064 = new uint[2];
            this.Region065 = new uint[2];
            this.Region066 = new uint[2];
            this.Region067 = new uint[2];
            this.Region068 = new uint[2];
            this.Region069 = new uint[2];
            this.Region070 = new uint[2];
            this.Region071 = new uint[2];
            this.Region072 = new uint[2];
            this.Region073 = new uint[2];
            this.Region074 = new uint[2];
            this.Region075 = new uint[2];
            this.Region076 = new uint[2];
            this.Region077 = new uint[2];
            this.Region078 = new uint[2];
            this.Region079 = new uint[2];
            this.Region080 = new uint[2];
            this.Region081 = new uint[2];
            this.Region082 = new uint[2];
            this.Region083 = new uint[2];
            this.Region084 = new uint[2];
            this.Region085 = new uint[2];
            this.Region086 = new uint[2];
            this.Region087 = new uint[2];
            this.Region088 = new uint[2];
            this.Region089 = new uint[2];
            this.Region090 = new uint[2];
            this.Region091 = new uint[2];
            this.Region092 = new uint[2];
            this.Region093 = new uint[2];
            this.Region094 = new uint[2];
            this.Region095 = new uint[2];
            this.Region096 = new uint[2];
            this.Region097 = new uint[2];
            this.Region098 = new uint[2];
            this.Region099 = new uint[2];
            this.Region100 = new uint[2];
            this.Region101 = new uint[2];
            this.Region102 = new uint[2];
            this.Region103 = new uint[2];
            this.Region104 = new uint[2];
            this.Region105 = new uint[2];
            this.Region106 = new uint[2];
            this.Region107 = new uint[2];
            this.Region108 = new uint[2];
            this.Region109 = new uint[2];
            this.Region110 = new uint[2];
            this.Region111 = new uint[2];
            this.Region112 = new uint[2];
            this.Region113 = new uint[2];
            this.Region114 = new uint[2];
            this.Region115 = new uint[2];
            this.Region116 = new uint[2];
            this.Region117 = new uint[2];
            this.Region118 = new uint[2];
            this.Region119 = new uint[2];
            this.Region120 = new uint[2];
            this.Region121 = new uint[2];
            this.Region122 = new uint[2];
            this.Region123 = new uint[2];
            this.Region124 = new uint[2];
            this.Region125 = new uint[2];
            this.Region126 = new uint[2];
            this.Region127 = new uint[2];
            this.Region128 = new uint[2];
            this.Region129 = new uint[2];
            this.Region130 = new uint[2];
            this.Region131 = new uint[2];
            this.Region132 = new uint[2];
            this.Region133 = new uint[2];
            this.Region134 = new uint[2];
            this.Region135 = new uint[2];
            this.Region136 = new uint[2];
            this.Region137 = new uint[2];
            this.Region138 = new uint[2];
            this.Region139 = new uint[2];
            this.Region140 = new uint[2];
            this.Region141 = new uint[2];
            this.Region142 = new uint[2];
            this.Region143 = new uint[2];
            this.Region144 = new uint[2];
            this.Region145 = new uint[2];
            this.Region146 = new uint[2];
            this.Region147 = new uint[2];
            this.Region148 = new uint[2];
            this.Region151 = new uint[2];
            this.Region152 = new uint[2];
            this.Region153 = new uint[2];
            this.Region149 = new uint[2];
            this.Region150 = new uint[2];
            this.Region154 = new uint[2];
            this.Region155 = new uint[2];
            this.Region156 = new uint[2];
            this.Region157 = new uint[2];
            this.Region158 = new uint[2];
            this.Region159 = new uint[2];
            this.Region160 = new uint[2];
            this.Region161 = new uint[2];
            this.Region162 = new uint[2];
            this.Region163 = new uint[2];
            this.Region164 = new uint[2];
            this.Region165 = new uint[2];
            this.Region166 = new uint[2];
            this.Region167 = new uint[2];
            this.Region168 = new uint[2];
            this.Region169 = new uint[2];
            this.Region170 = new uint[2];
            this.Region171 = new uint[2];
            this.Region172 = new uint[2];
            this.Region173 = new uint[2];
            this.Region174 = new uint[2];
            this.Region175 = new uint[2];
            this.Region176 = new uint[2];
            this.Region177 = new uint[2];
            this.Region178 = new uint[2];
            this.Region179 = new uint[2];
            this.Region180 = new uint[2];
            this.Region181 = new uint[2];
            this.Region182 = new uint[2];
            this.Region183 = new uint[2];
            this.Region184 = new uint[2];
            this.Region185 = new uint[2];
            this.Region186 = new uint[2];
            this.Region187 = new uint[2];
            this.Region188 = new uint[2];
            this.Region189 = new uint[2];
            this.Region190 = new uint[2];
            this.Region191 = new uint[2];
            this.Region192 = new uint[2];
            this.Region193 = new uint[2];
            this.Region194 = new uint[2];
            this.Region195 = new uint[2];
            this.Region196 = new uint[2];
            this.Region197 = new uint[2];
            this.Region198 = new uint[2];
            this.Region199 = new uint[2];
            this.Region200 = new uint[2];
            this.Region201 = new uint[2];
            this.Region202 = new uint[2];
            this.Region203 = new uint[2];
            this.Region204 = new uint[2];
            this.Region205 = new uint[2];
            this.Region206 = new uint[2];
            this.Region207 = new uint[2];
            this.Region208 = new uint[2];
            this.Region209 = new uint[2];
            this.Region210 = new uint[2];
            this.Region211 = new uint[2];
            this.Region212 = new uint[2];
            this.Region213 = new uint[2];
            this.Region214 = new uint[2];
            this.Region215 = new uint[2];
            this.Region216 = new uint[2];
            this.Region217 = new uint[2];
            this.Region218 = new uint[2];
            this.Region219 = new uint[2];
            this.Region220 = new uint[2];
            this.Region221 = new uint[2];
            this.Region222 = new uint[2];
            this.Region223 = new uint[2];
            this.Region224 = new uint[2];
            this.Region225 = new uint[2];
            this.Region226 = new uint[2];
            this.Region227 = new uint[2];
            this.Region228 = new uint[2];
            this.Region229 = new uint[2];
            this.Region230 = new uint[2];
            this.Region231 = new uint[2];
            this.Region232 = new uint[2];
            this.Region233 = new uint[2];
            this.Region234 = new uint[2];
            this.Region235 = new uint[2];
            this.Region236 = new uint[2];
            this.Region237 = new uint[2];
            this.Region238 = new uint[2];
            this.Region239 = new uint[2];
            this.Region240 = new uint[2];
            this.Region241 = new uint[2];
            this.Region242 = new uint[2];
            this.Region243 = new uint[2];
            this.Region244 = new uint[2];
            this.Region245 = new uint[2];
            this.Region246 = new uint[2];
            this.Region247 = new uint[2];
            this.Region248 = new uint[2];
            this.Region249 = new uint[2];
            this.Region250 = new uint[2];
            this.Region251 = new uint[2];
            this.Region252 = new uint[2];
            this.Region253 = new uint[2];
            this.Region254 = new uint[2];
            this.Region255 = new uint[2];
            this.Region256 = new uint[2];
            this.Region257 = new uint[2];
            this.Region258 = new uint[2];
            this.Region259 = new uint[2];
            this.Region260 = new uint[2];
            this.Region261 = new uint[2];
            this.Region262 = new uint[2];
            this.Region263 = new uint[2];
            this.Region264 = new uint[2];
            this.Region265 = new uint[2];
            this.Region266 = new uint[2];
            this.Region267 = new uint[2];
            this.Region268 = new uint[2];
            this.Region269 = new uint[2];
            this.Region270 = new uint[2];
            this.Region271 = new uint[2];
            this.Region272 = new uint[2];
            this.Region273 = new uint[2];
            this.Region274 = new uint[2];
            this.Region275 = new uint[2];
            this.Region276 = new uint[2];
            this.Region277 = new uint[2];
            this.Region278 = new uint[2];
            this.Region279 = new uint[2];
            this.Region280 = new uint[2];
            this.Region281 = new uint[2];
            this.Region282 = new uint[2];
            this.Region283 = new uint[2];
            this.Region284 = new uint[2];
            this.Region285 = new uint[2];
            this.Region286 = new uint[2];
            this.Region287 = new uint[2];
            this.Region288 = new uint[2];
            this.Region289 = new uint[2];
            this.Region290 = new uint[2];
            this.Region291 = new uint[2];
            this.Region292 = new uint[2];
            this.Region293 = new uint[2];
            this.Region294 = new uint[2];
            this.Region295 = new uint[2];
            this.Region296 = new uint[2];
            this.Region297 = new uint[2];
            this.Region298 = new uint[2];
            this.Region299 = new uint[2];
            this.Region300 = new uint[2];
            this.Region301 = new uint[2];
            this.Region302 = new uint[2];
            this.Region303 = new uint[2];
            this.Region304 = new uint[2];
            this.Region305 = new uint[2];
            this.Region306 = new uint[2];
            this.Region307 = new uint[2];
            this.Region308 = new uint[2];
            this.Region309 = new uint[2];
            this.Region310 = new uint[2];
            this.Region311 = new uint[2];
            this.Region312 = new uint[2];
            this.Region313 = new uint[2];
            this.Region314 = new uint[2];
            this.Region315 = new uint[2];
            this.Region316 = new uint[2];
            this.Region317 = new uint[2];
            this.Region318 = new uint[2];
            this.Region319 = new uint[2];
            this.Region320 = new uint[2];
            this.Region321 = new uint[2];
            this.Region322 = new uint[2];
            this.Region323 = new uint[2];
            this.Region324 = new uint[2];
            this.Region325 = new uint[2];
            this.Region326 = new uint[2];
            this.Region327 = new uint[2];
            this.Region328 = new uint[2];
            this.Region329 = new uint[2];
            this.Region330 = new uint[2];
            this.Region331 = new uint[2];
            this.Region332 = new uint[2];
            this.Region333 = new uint[2];
            this.Region334 = new uint[2];
            this.Region335 = new uint[2];
            this.Region336 = new uint[2];
            this.Region337 = new uint[2];
            this.Region338 = new uint[2];
            this.Region339 = new uint[2];
            this.Region340 = new uint[2];
            // Cleared first, so that an unsupported combination reports false regardless of what
            // the caller passed in.
            supported = false;
            // The check for 247 does not end the method. After the override the tests below still
            // run, none of them matches, and the method returns through the final else with
            // supported still false.
            if (firmware == 247)
            {
                this.ApplyFirmware247Override();
            }

            // Each test pairs a firmware number with a revision ceiling: firmware 1 takes
            // revisions 0 to 4, firmware 2 takes 0 to 2, firmware 3 takes 0 and 1, and firmware 5
            // takes 0 to 2. A revision at the ceiling, such as firmware 1 revision 5, matches
            // nothing and ends unsupported.
            if (firmware == 1 && revision < 5)
            {
                this.LoadFirmware1Map(variant);
                supported = true;
                return;
            }
            if (firmware == 2 && revision < 3)
            {
                this.LoadFirmware2Map();
                supported = true;
                return;
            }
            if (firmware == 3 && revision < 2)
            {
                this.LoadFirmware3Map();
                supported = true;
                return;
            }
            if (firmware == 5 && revision < 3)
            {
                this.LoadFirmware5Map();
                supported = true;
                return;
            }
            // Firmware 9 and 10 share one loader, and both accept revisions 0 to 2.
            if (firmware == 9 && revision < 3)
            {
                this.LoadFirmware9Map();
                supported = true;
                return;
            }
            if (firmware == 10 && revision < 3)
            {
                this.LoadFirmware9Map();
                supported = true;
                return;
            }
            // Firmware 11 accepts revision 0 only.
            if (firmware == 11 && revision < 1)
            {
                this.LoadFirmware11Map();
                supported = true;
                return;
            }
            // Firmware 6 takes revisions 0 to 6 but rejects 3 and 4. The remaining revisions are
            // passed as the level, so revisions 0 to 2 get the four-group layout and 5 and 6 the
            // six-group layout.
            if (firmware == 6 && revision < 7)
            {
                // Revisions 3 and 4 leave here with supported false and every region still {0, 0}.
                if (revision < 5 && revision >= 3)
                {
                    supported = false;
                    return;
                }
                this.LoadExtendedMap(revision);
                supported = true;
                return;
            }
            else
            {
                // This branch is reached by every firmware other than 6, and by firmware 6 at
                // revision 7 or higher, which then matches none of these tests.
                if (firmware == 7 && revision < 3)
                {
                    // Firmware 7, revisions 0 to 2, always gets level 7 whatever its revision: the
                    // six-group layout with 2-byte readings.
                    this.LoadExtendedMap(7);
                    supported = true;
                    return;
                }
                // Firmware 4 revision 0 has its own loader and its own address layout.
                if (firmware == 4 && revision < 1)
                {
                    this.LoadFirmware4Map();
                    supported = true;
                    return;
                }
                // Firmware 8 revision 0 gets level 8; its map includes the WiFi block from 2304.
                if (firmware == 8 && revision < 1)
                {
                    this.LoadExtendedMap(8);
                    supported = true;
                    return;
                }
                // Firmware 12 revision 0 gets level 12, the only level that sets a 4-byte reading
                // size. There is no return inside this block; the return below ends the method
                // either way.
                if (firmware == 12 && revision < 1)
                {
                    this.LoadExtendedMap(12);
                    supported = true;
                }
                // Single exit for the else branch: firmware 12 revision 0 arrives here with
                // supported true, and every other case with false.
                return;
            }
        }
        /// <summary>
        /// Fills the firmware 1 map: serial and channel block from 16, settings header 32 to 56,
        /// alert and identity block 57 to 125, config checksum at 126, calibration block 128 to
        /// 191, readings from 192, and the register run 16 to 55. Only variant changes the layout.
        /// </summary>
        private void LoadFirmware1Map(byte variant)
        {
            this.Region073[0] = 4u;
            this.Region073[1] = 5u;
            this.Region084[0] = 10u;
            this.Region084[1] = 1u;
            // Bytes 11 to 15 (Region218, Region297, Region298, Region141) recur unchanged in the
            // firmware 2 map. Firmware 3 and 5 put the install date and DA word at 12 and 14
            // instead.
            this.Region218[0] = 11u;
            this.Region218[1] = 1u;
            this.Region297[0] = 12u;
            this.Region297[1] = 1u;
            this.Region298[0] = 13u;
            this.Region298[1] = 1u;
            this.Region141[0] = 14u;
            this.Region141[1] = 2u;
            // The serial is 5 bytes at 16, so the channel block starts at 21 in both variants.
            this.Region199[0] = 16u;
            this.Region199[1] = 5u;
            // With the default variant 255, the else branch gives {21, 10} and a 1-byte channel id
            // at 31. Variants 0 and 1 give 9 channel bytes and a 2-byte field at 30 and 31.
            if (variant < 2)
            {
                this.Region142[0] = 21u;
                this.Region142[1] = 9u;
                this.Region097[0] = 30u;
                this.Region097[1] = 2u;
            }
            else
            {
                this.Region142[0] = 21u;
                this.Region142[1] = 10u;
                this.Region097[0] = 31u;
                this.Region097[1] = 1u;
            }
            // Settings header 32 to 56: start delay, readings limit, end index and interval (2
            // bytes each), status byte 40, then stop pointer, readings written, 4-byte clock and
            // start times, start count and start pointer. Firmware 2, 3 and 5 repeat these pairs
            // unchanged.
            this.Region276[0] = 32u;
            this.Region276[1] = 2u;
            this.Region306[0] = 34u;
            this.Region306[1] = 2u;
            this.Region149[0] = 36u;
            this.Region149[1] = 2u;
            this.Region156[0] = 38u;
            this.Region156[1] = 2u;
            this.Region175[0] = 40u;
            this.Region175[1] = 1u;
            this.Region150[0] = 41u;
            this.Region150[1] = 2u;
            this.Region157[0] = 43u;
            this.Region157[1] = 2u;
            this.Region143[0] = 45u;
            this.Region143[1] = 4u;
            this.Region274[0] = 49u;
            this.Region274[1] = 4u;
            this.Region307[0] = 53u;
            this.Region307[1] = 2u;
            this.Region158[0] = 55u;
            this.Region158[1] = 2u;
            // Alerts at 57 to 63: control, consecutive and non-consecutive delays, then upper and
            // lower ADC words. Firmware 3 uses the same pairs, while firmware 2 keeps other
            // regions at the same bytes.
            this.Region055[0] = 57u;
            this.Region055[1] = 1u;
            this.Region053[0] = 58u;
            this.Region053[1] = 1u;
            this.Region052[0] = 59u;
            this.Region052[1] = 1u;
            this.Region324[0] = 60u;
            this.Region324[1] = 2u;
            this.Region174[0] = 62u;
            this.Region174[1] = 2u;
            // Region048 {64, 2} opens the start CRC range here. Firmware 5 moves it to 130 and the
            // extended map to 528.
            this.Region048[0] = 64u;
            this.Region048[1] = 2u;
            this.Region316[0] = 66u;
            this.Region316[1] = 1u;
            this.Region317[0] = 67u;
            this.Region317[1] = 1u;
            this.Region103[0] = 68u;
            this.Region103[1] = 2u;
            // The identity block is 70 to 75, as worked in TimeZoneOffset's comment, followed by
            // the base date word at 76.
            this.Region083[0] = 70u;
            this.Region083[1] = 1u;
            this.Region145[0] = 71u;
            this.Region145[1] = 1u;
            this.Region101[0] = 72u;
            this.Region101[1] = 1u;
            this.Region085[0] = 73u;
            this.Region085[1] = 1u;
            this.Region299[0] = 74u;
            this.Region299[1] = 1u;
            this.Region183[0] = 75u;
            this.Region183[1] = 1u;
            this.Region275[0] = 76u;
            this.Region275[1] = 2u;
            // Password 78 to 83, temperature alert words at 84 and 86, then user info 88 to 125,
            // ending exactly at the config checksum (88 + 38 = 126).
            this.Region198[0] = 78u;
            this.Region198[1] = 6u;
            this.Region323[0] = 84u;
            this.Region323[1] = 2u;
            this.Region173[0] = 86u;
            this.Region173[1] = 2u;
            this.Region333[0] = 88u;
            this.Region333[1] = 38u;
            this.Region315[0] = 126u;
            this.Region315[1] = 2u;
            this.Region282[0] = 128u;
            this.Region282[1] = 2u;
            // Header 130, ten 4-byte points 131 to 170, correction count 171 (= 131 + 4 * 10), key
            // 172, five 3-byte corrections 173 to 187, and the date word 190.
            this.Region192[0] = 130u;
            this.Region192[1] = 1u;
            this.Region050[0] = 131u;
            this.Region050[1] = 40u;
            this.Region334[0] = 171u;
            this.Region334[1] = 1u;
            this.Region078[0] = 172u;
            this.Region078[1] = 1u;
            this.Region295[0] = 173u;
            this.Region295[1] = 15u;
            this.Region076[0] = 190u;
            this.Region076[1] = 2u;
            // Readings start at 192 and are 2-byte records.
            this.Region154[0] = 192u;
            this.Region154[1] = 2u;
            this.Region245[0] = 16u;
            this.Region245[1] = 4u;
            this.Region244[0] = 20u;
            this.Region244[1] = 3u;
            this.Region234[0] = 23u;
            this.Region234[1] = 1u;
            this.Region233[0] = 24u;
            this.Region233[1] = 1u;
            this.Region223[0] = 25u;
            this.Region223[1] = 1u;
            this.Region235[0] = 31u;
            this.Region235[1] = 1u;
            this.Region221[0] = 48u;
            this.Region221[1] = 1u;
            this.Region232[0] = 49u;
            this.Region232[1] = 2u;
            this.Region220[0] = 55u;
            this.Region220[1] = 1u;
        }
        private void LoadFirmware2Map()
        {
            this.Region073[0] = 4u;
            this.Region073[1] = 5u;
            this.Region084[0] = 10u;
            this.Region084[1] = 1u;
            this.Region218[0] = 11u;
            this.Region218[1] = 1u;
            this.Region297[0] = 12u;
            this.Region297[1] = 1u;
            this.Region298[0] = 13u;
            this.Region298[1] = 1u;
            this.Region141[0] = 14u;
            this.Region141[1] = 2u;
            this.Region199[0] = 16u;
            this.Region199[1] = 5u;
            this.Region142[0] = 21u;
            this.Region142[1] = 10u;
            this.Region097[0] = 31u;
            this.Region097[1] = 1u;
            this.Region276[0] = 32u;
            this.Region276[1] = 2u;
            this.Region306[0] = 34u;
            this.Region306[1] = 2u;
            this.Region149[0] = 36u;
            this.Region149[1] = 2u;
            this.Region156[0] = 38u;
            this.Region156[1] = 2u;
            this.Region175[0] = 40u;
            this.Region175[1] = 1u;
            this.Region150[0] = 41u;
            this.Region150[1] = 2u;
            this.Region157[0] = 43u;
            this.Region157[1] = 2u;
            this.Region143[0] = 45u;
            this.Region143[1] = 4u;
            this.Region274[0] = 49u;
            this.Region274[1] = 4u;
            this.Region307[0] = 53u;
            this.Region307[1] = 2u;
            this.Region158[0] = 55u;
            this.Region158[1] = 2u;
            this.Region055[0] = 57u;
            this.Region055[1] = 1u;
            this.Region294[0] = 58u;
            this.Region294[1] = 1u;
            this.Region293[0] = 59u;
            this.Region293[1] = 1u;
            this.Region312[0] = 60u;
            this.Region312[1] = 2u;
            this.Region303[0] = 62u;
            this.Region303[1] = 2u;
            this.Region108[0] = 64u;
            this.Region108[1] = 1u;
            this.Region107[0] = 65u;
            this.Region107[1] = 1u;
            this.Region136[0] = 66u;
            this.Region136[1] = 2u;
            this.Region122[0] = 68u;
            this.Region122[1] = 2u;
            this.Region101[0] = 70u;
            this.Region101[1] = 1u;
            this.Region275[0] = 71u;
            this.Region275[1] = 2u;
            this.Region183[0] = 73u;
            this.Region183[1] = 1u;
            this.Region085[0] = 74u;
            this.Region085[1] = 1u;
            this.Region299[0] = 75u;
            this.Region299[1] = 1u;
            this.Region198[0] = 76u;
            this.Region198[1] = 6u;
            this.Region311[0] = 82u;
            this.Region311[1] = 2u;
            this.Region302[0] = 84u;
            this.Region302[1] = 2u;
            this.Region135[0] = 86u;
            this.Region135[1] = 2u;
            this.Region121[0] = 88u;
            this.Region121[1] = 2u;
            this.Region333[0] = 90u;
            this.Region333[1] = 36u;
            this.Region315[0] = 126u;
            this.Region315[1] = 2u;
            this.Region105[0] = 128u;
            this.Region105[1] = 2u;
            this.Region102[0] = 130u;
            this.Region102[1] = 1u;
            this.Region290[0] = 131u;
            this.Region290[1] = 2u;
            this.Region292[0] = 133u;
            this.Region292[1] = 2u;
            this.Region291[0] = 135u;
            this.Region291[1] = 2u;
            this.Region128[0] = 137u;
            this.Region128[1] = 2u;
            this.Region130[0] = 139u;
            this.Region130[1] = 1u;
            this.Region127[0] = 140u;
            this.Region127[1] = 2u;
            this.Region129[0] = 142u;
            this.Region129[1] = 1u;
            this.Region124[0] = 143u;
            this.Region124[1] = 2u;
            this.Region126[0] = 145u;
            this.Region126[1] = 1u;
            this.Region123[0] = 146u;
            this.Region123[1] = 2u;
            this.Region125[0] = 148u;
            this.Region125[1] = 1u;
            this.Region132[0] = 151u;
            this.Region132[1] = 1u;
            this.Region316[0] = 152u;
            this.Region316[1] = 1u;
            this.Region317[0] = 153u;
            this.Region317[1] = 1u;
            this.Region103[0] = 154u;
            this.Region103[1] = 2u;
            this.Region133[0] = 161u;
            this.Region133[1] = 1u;
            this.Region131[0] = 162u;
            this.Region131[1] = 2u;
            this.Region134[0] = 164u;
            this.Region134[1] = 1u;
            this.Region266[0] = 165u;
            this.Region266[1] = 2u;
            this.Region248[0] = 167u;
            this.Region248[1] = 2u;
            this.Region254[0] = 169u;
            this.Region254[1] = 2u;
            this.Region249[0] = 171u;
            this.Region249[1] = 2u;
            this.Region255[0] = 173u;
            this.Region255[1] = 2u;
            this.Region250[0] = 175u;
            this.Region250[1] = 2u;
            this.Region256[0] = 177u;
            this.Region256[1] = 2u;
            this.Region267[0] = 179u;
            this.Region267[1] = 2u;
            this.Region251[0] = 181u;
            this.Region251[1] = 2u;
            this.Region257[0] = 183u;
            this.Region257[1] = 2u;
            this.Region252[0] = 185u;
            this.Region252[1] = 2u;
            this.Region258[0] = 187u;
            this.Region258[1] = 2u;
            this.Region253[0] = 189u;
            this.Region253[1] = 2u;
            this.Region259[0] = 191u;
            this.Region259[1] = 2u;
            this.Region282[0] = 193u;
            this.Region282[1] = 2u;
            this.Region334[0] = 195u;
            this.Region334[1] = 1u;
            this.Region078[0] = 196u;
            this.Region078[1] = 1u;
            this.Region295[0] = 197u;
            this.Region295[1] = 15u;
            this.Region154[0] = 240u;
            this.Region154[1] = 4u;
            this.Region245[0] = 16u;
            this.Region245[1] = 4u;
            this.Region244[0] = 20u;
            this.Region244[1] = 3u;
            this.Region234[0] = 23u;
            this.Region234[1] = 1u;
            this.Region233[0] = 24u;
            this.Region233[1] = 1u;
            this.Region223[0] = 25u;
            this.Region223[1] = 1u;
            this.Region235[0] = 31u;
            this.Region235[1] = 1u;
            this.Region221[0] = 48u;
            this.Region221[1] = 1u;
            this.Region232[0] = 49u;
            this.Region232[1] = 2u;
            this.Region220[0] = 55u;
            this.Region220[1] = 1u;
        }
        private void LoadFirmware3Map()
        {
            this.Region073[0] = 4u;
            this.Region073[1] = 5u;
            this.Region065[0] = 9u;
            this.Region065[1] = 1u;
            this.Region084[0] = 10u;
            this.Region084[1] = 1u;
            this.Region218[0] = 11u;
            this.Region218[1] = 1u;
            this.Region056[0] = 12u;
            this.Region056[1] = 2u;
            this.Region045[0] = 14u;
            this.Region045[1] = 2u;
            this.Region199[0] = 16u;
            this.Region199[1] = 5u;
            this.Region142[0] = 21u;
            this.Region142[1] = 10u;
            this.Region097[0] = 31u;
            this.Region097[1] = 1u;
            this.Region276[0] = 32u;
            this.Region276[1] = 2u;
            this.Region306[0] = 34u;
            this.Region306[1] = 2u;
            this.Region149[0] = 36u;
            this.Region149[1] = 2u;
            this.Region156[0] = 38u;
            this.Region156[1] = 2u;
            this.Region175[0] = 40u;
            this.Region175[1] = 1u;
            this.Region150[0] = 41u;
            this.Region150[1] = 2u;
            this.Region157[0] = 43u;
            this.Region157[1] = 2u;
            this.Region143[0] = 45u;
            this.Region143[1] = 4u;
            this.Region274[0] = 49u;
            this.Region274[1] = 4u;
            this.Region307[0] = 53u;
            this.Region307[1] = 2u;
            this.Region158[0] = 55u;
            this.Region158[1] = 2u;
            this.Region055[0] = 57u;
            this.Region055[1] = 1u;
            this.Region053[0] = 58u;
            this.Region053[1] = 1u;
            this.Region052[0] = 59u;
            this.Region052[1] = 1u;
            this.Region324[0] = 60u;
            this.Region324[1] = 2u;
            this.Region174[0] = 62u;
            this.Region174[1] = 2u;
            this.Region048[0] = 64u;
            this.Region048[1] = 2u;
            this.Region316[0] = 66u;
            this.Region316[1] = 1u;
            this.Region317[0] = 67u;
            this.Region317[1] = 1u;
            this.Region103[0] = 68u;
            this.Region103[1] = 2u;
            this.Region083[0] = 70u;
            this.Region083[1] = 1u;
            this.Region145[0] = 71u;
            this.Region145[1] = 1u;
            this.Region101[0] = 72u;
            this.Region101[1] = 1u;
            this.Region085[0] = 73u;
            this.Region085[1] = 1u;
            this.Region299[0] = 74u;
            this.Region299[1] = 1u;
            this.Region183[0] = 75u;
            this.Region183[1] = 1u;
            this.Region275[0] = 76u;
            this.Region275[1] = 2u;
            this.Region198[0] = 78u;
            this.Region198[1] = 6u;
            this.Region323[0] = 84u;
            this.Region323[1] = 2u;
            this.Region173[0] = 86u;
            this.Region173[1] = 2u;
            this.Region333[0] = 88u;
            this.Region333[1] = 38u;
            this.Region315[0] = 126u;
            this.Region315[1] = 2u;
            this.Region282[0] = 128u;
            this.Region282[1] = 2u;
            this.Region192[0] = 130u;
            this.Region192[1] = 1u;
            this.Region050[0] = 131u;
            this.Region050[1] = 36u;
            this.Region334[0] = 167u;
            this.Region334[1] = 1u;
            this.Region078[0] = 168u;
            this.Region078[1] = 1u;
            this.Region295[0] = 169u;
            this.Region295[1] = 15u;
            this.Region138[0] = 188u;
            this.Region138[1] = 1u;
            this.Region063[0] = 189u;
            this.Region063[1] = 1u;
            this.Region076[0] = 190u;
            this.Region076[1] = 2u;
            this.Region154[0] = 192u;
            this.Region154[1] = 2u;
            this.Region245[0] = 16u;
            this.Region245[1] = 4u;
            this.Region244[0] = 20u;
            this.Region244[1] = 3u;
            this.Region234[0] = 23u;
            this.Region234[1] = 1u;
            this.Region233[0] = 24u;
            this.Region233[1] = 1u;
            this.Region223[0] = 25u;
            this.Region223[1] = 1u;
            this.Region235[0] = 31u;
            this.Region235[1] = 1u;
            this.Region221[0] = 48u;
            this.Region221[1] = 1u;
            this.Region232[0] = 49u;
            this.Region232[1] = 2u;
            this.Region220[0] = 55u;
            this.Region220[1] = 1u;
            this.Region240[0] = 204u;
            this.Region240[1] = 1u;
            this.Region231[0] = 205u;
            this.Region231[1] = 1u;
            this.Region241[0] = 206u;
            this.Region241[1] = 1u;
            this.Region242[0] = 207u;
            this.Region242[1] = 1u;
        }
        private void LoadFirmware5Map()
        {
            this.Region073[0] = 4u;
            this.Region073[1] = 5u;
            this.Region065[0] = 9u;
            this.Region065[1] = 1u;
            this.Region084[0] = 10u;
            this.Region084[1] = 1u;
            this.Region218[0] = 11u;
            this.Region218[1] = 1u;
            this.Region056[0] = 12u;
            this.Region056[1] = 2u;
            this.Region045[0] = 14u;
            this.Region045[1] = 2u;
            this.Region313[0] = 14u;
            this.Region313[1] = 1u;
            this.Region314[0] = 15u;
            this.Region314[1] = 1u;
            this.Region199[0] = 16u;
            this.Region199[1] = 5u;
            this.Region142[0] = 21u;
            this.Region142[1] = 10u;
            this.Region097[0] = 31u;
            this.Region097[1] = 1u;
            this.Region276[0] = 32u;
            this.Region276[1] = 2u;
            this.Region306[0] = 34u;
            this.Region306[1] = 2u;
            this.Region149[0] = 36u;
            this.Region149[1] = 2u;
            this.Region156[0] = 38u;
            this.Region156[1] = 2u;
            this.Region175[0] = 40u;
            this.Region175[1] = 1u;
            this.Region150[0] = 41u;
            this.Region150[1] = 2u;
            this.Region157[0] = 43u;
            this.Region157[1] = 2u;
            this.Region143[0] = 45u;
            this.Region143[1] = 4u;
            this.Region274[0] = 49u;
            this.Region274[1] = 4u;
            this.Region307[0] = 53u;
            this.Region307[1] = 2u;
            this.Region158[0] = 55u;
            this.Region158[1] = 2u;
            this.Region001[0] = 57u;
            this.Region001[1] = 1u;
            this.Region002[0] = 58u;
            this.Region002[1] = 1u;
            this.Region003[0] = 59u;
            this.Region003[1] = 2u;
            this.Region005[0] = 61u;
            this.Region005[1] = 1u;
            this.Region006[0] = 62u;
            this.Region006[1] = 1u;
            this.Region007[0] = 63u;
            this.Region007[1] = 2u;
            this.Region009[0] = 65u;
            this.Region009[1] = 1u;
            this.Region010[0] = 66u;
            this.Region010[1] = 1u;
            this.Region011[0] = 67u;
            this.Region011[1] = 2u;
            this.Region095[0] = 69u;
            this.Region095[1] = 1u;
            this.Region181[0] = 70u;
            this.Region181[1] = 1u;
            this.Region316[0] = 71u;
            this.Region316[1] = 1u;
            this.Region317[0] = 72u;
            this.Region317[1] = 1u;
            this.Region103[0] = 73u;
            this.Region103[1] = 2u;
            this.Region083[0] = 75u;
            this.Region083[1] = 1u;
            this.Region101[0] = 76u;
            this.Region101[1] = 1u;
            this.Region085[0] = 77u;
            this.Region085[1] = 1u;
            this.Region299[0] = 78u;
            this.Region299[1] = 1u;
            this.Region183[0] = 79u;
            this.Region183[1] = 1u;
            this.Region275[0] = 80u;
            this.Region275[1] = 2u;
            this.Region198[0] = 82u;
            this.Region198[1] = 6u;
            this.Region333[0] = 88u;
            this.Region333[1] = 38u;
            this.Region315[0] = 126u;
            this.Region315[1] = 2u;
            this.Region282[0] = 128u;
            this.Region282[1] = 2u;
            this.Region048[0] = 130u;
            this.Region048[1] = 2u;
            this.Region264[0] = 132u;
            this.Region264[1] = 1u;
            this.Region192[0] = 133u;
            this.Region192[1] = 1u;
            this.Region050[0] = 134u;
            this.Region050[1] = 40u;
            this.Region334[0] = 174u;
            this.Region334[1] = 1u;
            this.Region078[0] = 175u;
            this.Region078[1] = 1u;
            this.Region295[0] = 176u;
            this.Region295[1] = 12u;
            this.Region064[0] = 188u;
            this.Region064[1] = 1u;
            this.Region063[0] = 189u;
            this.Region063[1] = 1u;
            this.Region076[0] = 190u;
            this.Region076[1] = 2u;
            this.Region288[0] = 192u;
            this.Region288[1] = 1u;
            this.Region195[0] = 193u;
            this.Region195[1] = 1u;
            this.Region074[0] = 194u;
            this.Region074[1] = 2u;
            this.Region304[0] = 196u;
            this.Region304[1] = 2u;
            this.Region070[0] = 198u;
            this.Region070[1] = 2u;
            this.Region278[0] = 200u;
            this.Region278[1] = 2u;
            this.Region046[0] = 202u;
            this.Region046[1] = 242u;
            this.Region300[0] = 446u;
            this.Region300[1] = 2u;
            this.Region082[0] = 448u;
            this.Region082[1] = 1u;
            this.Region194[0] = 449u;
            this.Region194[1] = 1u;
            this.Region091[0] = 450u;
            this.Region091[1] = 4u;
            this.Region090[0] = 456u;
            this.Region090[1] = 8u;
            this.Region325[0] = 697u;
            this.Region325[1] = 1u;
            this.Region309[0] = 698u;
            this.Region309[1] = 1u;
            this.Region310[0] = 699u;
            this.Region310[1] = 1u;
            this.Region087[0] = 700u;
            this.Region087[1] = 1u;
            this.Region088[0] = 701u;
            this.Region088[1] = 1u;
            this.Region089[0] = 702u;
            this.Region089[1] = 1u;
            this.Region154[0] = 704u;
            this.Region154[1] = 2u;
            this.Region245[0] = 16u;
            this.Region245[1] = 4u;
            this.Region244[0] = 20u;
            this.Region244[1] = 3u;
            this.Region234[0] = 23u;
            this.Region234[1] = 1u;
            this.Region233[0] = 24u;
            this.Region233[1] = 1u;
            this.Region223[0] = 25u;
            this.Region223[1] = 1u;
            this.Region235[0] = 31u;
            this.Region235[1] = 1u;
            this.Region232[0] = 49u;
            this.Region232[1] = 2u;
            this.Region228[0] = 160u;
            this.Region228[1] = 1u;
            this.Region227[0] = 161u;
            this.Region227[1] = 1u;
            this.Region226[0] = 162u;
            this.Region226[1] = 1u;
            this.Region225[0] = 163u;
            this.Region225[1] = 1u;
            this.Region240[0] = 234u;
            this.Region240[1] = 1u;
            this.Region230[0] = 239u;
            this.Region230[1] = 1u;
        }
        private void LoadFirmware9Map()
        {
            this.Region073[0] = 4u;
            this.Region073[1] = 5u;
            this.Region065[0] = 9u;
            this.Region065[1] = 1u;
            this.Region084[0] = 10u;
            this.Region084[1] = 1u;
            this.Region219[0] = 11u;
            this.Region219[1] = 1u;
            this.Region056[0] = 12u;
            this.Region056[1] = 2u;
            this.Region199[0] = 16u;
            this.Region199[1] = 5u;
            this.Region142[0] = 21u;
            this.Region142[1] = 10u;
            this.Region097[0] = 31u;
            this.Region097[1] = 1u;
            this.Region060[0] = 32u;
            this.Region060[1] = 1u;
            this.Region059[0] = 33u;
            this.Region059[1] = 1u;
            this.Region277[0] = 128u;
            this.Region277[1] = 1u;
            this.Region057[0] = 129u;
            this.Region057[1] = 1u;
            this.Region260[0] = 130u;
            this.Region260[1] = 4u;
            this.Region263[0] = 134u;
            this.Region263[1] = 2u;
            this.Region109[0] = 136u;
            this.Region109[1] = 2u;
            this.Region110[0] = 138u;
            this.Region110[1] = 2u;
            this.Region114[0] = 140u;
            this.Region114[1] = 2u;
            this.Region115[0] = 142u;
            this.Region115[1] = 2u;
            this.Region116[0] = 144u;
            this.Region116[1] = 2u;
            this.Region120[0] = 146u;
            this.Region120[1] = 2u;
            this.Region160[0] = 148u;
            this.Region160[1] = 2u;
            this.Region161[0] = 150u;
            this.Region161[1] = 2u;
            this.Region165[0] = 152u;
            this.Region165[1] = 2u;
            this.Region166[0] = 154u;
            this.Region166[1] = 2u;
            this.Region167[0] = 156u;
            this.Region167[1] = 2u;
            this.Region171[0] = 158u;
            this.Region171[1] = 2u;
            this.Region184[0] = 160u;
            this.Region184[1] = 2u;
            this.Region187[0] = 162u;
            this.Region187[1] = 2u;
            this.Region282[0] = 448u;
            this.Region282[1] = 2u;
            this.Region048[0] = 450u;
            this.Region048[1] = 2u;
            this.Region264[0] = 452u;
            this.Region264[1] = 1u;
            this.Region192[0] = 453u;
            this.Region192[1] = 1u;
            this.Region050[0] = 454u;
            this.Region050[1] = 52u;
            this.Region063[0] = 509u;
            this.Region063[1] = 1u;
            this.Region076[0] = 510u;
            this.Region076[1] = 2u;
            this.Region288[0] = 512u;
            this.Region288[1] = 1u;
            this.Region195[0] = 513u;
            this.Region195[1] = 1u;
            this.Region074[0] = 514u;
            this.Region074[1] = 2u;
            this.Region304[0] = 516u;
            this.Region304[1] = 2u;
            this.Region070[0] = 518u;
            this.Region070[1] = 2u;
            this.Region278[0] = 520u;
            this.Region278[1] = 2u;
            this.Region046[0] = 522u;
            this.Region046[1] = 242u;
            this.Region300[0] = 766u;
            this.Region300[1] = 2u;
            this.Region276[0] = 768u;
            this.Region276[1] = 1u;
            this.Region156[0] = 769u;
            this.Region156[1] = 1u;
            this.Region306[0] = 770u;
            this.Region306[1] = 2u;
            this.Region149[0] = 772u;
            this.Region149[1] = 2u;
            this.Region113[0] = 774u;
            this.Region113[1] = 2u;
            this.Region112[0] = 776u;
            this.Region112[1] = 2u;
            this.Region119[0] = 778u;
            this.Region119[1] = 2u;
            this.Region118[0] = 780u;
            this.Region118[1] = 2u;
            this.Region164[0] = 782u;
            this.Region164[1] = 2u;
            this.Region163[0] = 784u;
            this.Region163[1] = 2u;
            this.Region170[0] = 786u;
            this.Region170[1] = 2u;
            this.Region169[0] = 788u;
            this.Region169[1] = 2u;
            this.Region111[0] = 790u;
            this.Region111[1] = 1u;
            this.Region117[0] = 791u;
            this.Region117[1] = 1u;
            this.Region162[0] = 792u;
            this.Region162[1] = 1u;
            this.Region168[0] = 793u;
            this.Region168[1] = 1u;
            this.Region095[0] = 794u;
            this.Region095[1] = 1u;
            this.Region181[0] = 795u;
            this.Region181[1] = 1u;
            this.Region093[0] = 796u;
            this.Region093[1] = 1u;
            this.Region094[0] = 797u;
            this.Region094[1] = 1u;
            this.Region217[0] = 798u;
            this.Region217[1] = 2u;
            this.Region216[0] = 800u;
            this.Region216[1] = 1u;
            this.Region182[0] = 801u;
            this.Region182[1] = 1u;
            this.Region183[0] = 802u;
            this.Region183[1] = 1u;
            this.Region101[0] = 803u;
            this.Region101[1] = 1u;
            this.Region218[0] = 849u;
            this.Region218[1] = 1u;
            this.Region333[0] = 850u;
            this.Region333[1] = 38u;
            this.Region198[0] = 888u;
            this.Region198[1] = 6u;
            this.Region315[0] = 894u;
            this.Region315[1] = 2u;
            this.Region307[0] = 896u;
            this.Region307[1] = 1u;
            this.Region062[0] = 897u;
            this.Region062[1] = 1u;
            this.Region090[0] = 1024u;
            this.Region090[1] = 20u;
            this.Region239[0] = 0u;
            this.Region239[1] = 1u;
            this.Region221[0] = 1u;
            this.Region221[1] = 1u;
            this.Region237[0] = 2u;
            this.Region237[1] = 4u;
            this.Region238[0] = 6u;
            this.Region238[1] = 2u;
            this.Region240[0] = 151u;
            this.Region240[1] = 1u;
            this.Region222[0] = 297u;
            this.Region222[1] = 1u;
            this.Region236[0] = 312u;
            this.Region236[1] = 4u;
        }
        private void LoadFirmware11Map()
        {
            this.Region073[0] = 4u;
            this.Region073[1] = 5u;
            this.Region065[0] = 9u;
            this.Region065[1] = 1u;
            this.Region084[0] = 10u;
            this.Region084[1] = 1u;
            this.Region219[0] = 11u;
            this.Region219[1] = 1u;
            this.Region056[0] = 12u;
            this.Region056[1] = 2u;
            this.Region199[0] = 16u;
            this.Region199[1] = 5u;
            this.Region142[0] = 21u;
            this.Region142[1] = 10u;
            this.Region097[0] = 31u;
            this.Region097[1] = 1u;
            this.Region060[0] = 32u;
            this.Region060[1] = 1u;
            this.Region059[0] = 33u;
            this.Region059[1] = 1u;
            this.Region277[0] = 128u;
            this.Region277[1] = 1u;
            this.Region057[0] = 129u;
            this.Region057[1] = 1u;
            this.Region260[0] = 130u;
            this.Region260[1] = 4u;
            this.Region263[0] = 134u;
            this.Region263[1] = 4u;
            this.Region109[0] = 138u;
            this.Region109[1] = 2u;
            this.Region110[0] = 140u;
            this.Region110[1] = 2u;
            this.Region114[0] = 142u;
            this.Region114[1] = 4u;
            this.Region160[0] = 146u;
            this.Region160[1] = 2u;
            this.Region161[0] = 148u;
            this.Region161[1] = 2u;
            this.Region165[0] = 150u;
            this.Region165[1] = 4u;
            this.Region184[0] = 154u;
            this.Region184[1] = 2u;
            this.Region187[0] = 156u;
            this.Region187[1] = 2u;
            this.Region280[0] = 158u;
            this.Region280[1] = 2u;
            this.Region148[0] = 160u;
            this.Region148[1] = 2u;
            this.Region147[0] = 162u;
            this.Region147[1] = 2u;
            this.Region159[0] = 164u;
            this.Region159[1] = 1u;
            this.Region100[0] = 165u;
            this.Region100[1] = 1u;
            this.Region185[0] = 166u;
            this.Region185[1] = 2u;
            this.Region186[0] = 168u;
            this.Region186[1] = 2u;
            this.Region282[0] = 448u;
            this.Region282[1] = 2u;
            this.Region048[0] = 450u;
            this.Region048[1] = 2u;
            this.Region264[0] = 452u;
            this.Region264[1] = 1u;
            this.Region192[0] = 453u;
            this.Region192[1] = 1u;
            this.Region050[0] = 454u;
            this.Region050[1] = 52u;
            this.Region063[0] = 509u;
            this.Region063[1] = 1u;
            this.Region076[0] = 510u;
            this.Region076[1] = 2u;
            this.Region276[0] = 512u;
            this.Region276[1] = 1u;
            this.Region156[0] = 513u;
            this.Region156[1] = 1u;
            this.Region306[0] = 514u;
            this.Region306[1] = 2u;
            this.Region149[0] = 516u;
            this.Region149[1] = 2u;
            this.Region113[0] = 518u;
            this.Region113[1] = 2u;
            this.Region112[0] = 520u;
            this.Region112[1] = 2u;
            this.Region111[0] = 522u;
            this.Region111[1] = 2u;
            this.Region164[0] = 524u;
            this.Region164[1] = 2u;
            this.Region163[0] = 526u;
            this.Region163[1] = 2u;
            this.Region162[0] = 528u;
            this.Region162[1] = 2u;
            this.Region099[0] = 532u;
            this.Region099[1] = 1u;
            this.Region095[0] = 538u;
            this.Region095[1] = 1u;
            this.Region181[0] = 539u;
            this.Region181[1] = 1u;
            this.Region093[0] = 540u;
            this.Region093[1] = 1u;
            this.Region094[0] = 541u;
            this.Region094[1] = 1u;
            this.Region217[0] = 542u;
            this.Region217[1] = 2u;
            this.Region216[0] = 544u;
            this.Region216[1] = 1u;
            this.Region183[0] = 545u;
            this.Region183[1] = 1u;
            this.Region182[0] = 546u;
            this.Region182[1] = 2u;
            this.Region101[0] = 548u;
            this.Region101[1] = 1u;
            this.Region218[0] = 593u;
            this.Region218[1] = 1u;
            this.Region333[0] = 594u;
            this.Region333[1] = 38u;
            this.Region198[0] = 632u;
            this.Region198[1] = 6u;
            this.Region315[0] = 638u;
            this.Region315[1] = 2u;
            this.Region307[0] = 640u;
            this.Region307[1] = 1u;
            this.Region062[0] = 641u;
            this.Region062[1] = 1u;
            this.Region090[0] = 768u;
            this.Region090[1] = 6u;
            this.Region322[0] = 7344u;
            this.Region322[1] = 4u;
            this.Region172[0] = 7348u;
            this.Region172[1] = 4u;
            this.Region185[0] = 7352u;
            this.Region185[1] = 2u;
            this.Region186[0] = 7354u;
            this.Region186[1] = 2u;
            this.Region151[0] = 7356u;
            this.Region151[1] = 2u;
            this.Region286[0] = 7896u;
            this.Region286[1] = 4u;
            this.Region284[0] = 7900u;
            this.Region284[1] = 2u;
            this.Region152[0] = 7902u;
            this.Region152[1] = 2u;
            this.Region287[0] = 8442u;
            this.Region287[1] = 4u;
            this.Region285[0] = 8446u;
            this.Region285[1] = 2u;
            this.Region239[0] = 0u;
            this.Region239[1] = 1u;
            this.Region221[0] = 1u;
            this.Region221[1] = 1u;
            this.Region237[0] = 2u;
            this.Region237[1] = 4u;
            this.Region238[0] = 6u;
            this.Region238[1] = 4u;
            this.Region240[0] = 151u;
            this.Region240[1] = 1u;
            this.Region222[0] = 297u;
            this.Region222[1] = 1u;
            this.Region236[0] = 322u;
            this.Region236[1] = 4u;
        }
        private void LoadExtendedMap(byte level)
        {
            this.Region084[0] = 0u;
            this.Region084[1] = 1u;
            this.Region219[0] = 1u;
            this.Region219[1] = 1u;
            this.Region141[0] = 2u;
            this.Region141[1] = 1u;
            this.Region137[0] = 3u;
            this.Region137[1] = 5u;
            this.Region199[0] = 16u;
            this.Region199[1] = 5u;
            this.Region142[0] = 21u;
            this.Region142[1] = 10u;
            this.Region097[0] = 31u;
            this.Region097[1] = 1u;
            this.Region216[0] = 32u;
            this.Region216[1] = 2u;
            this.Region217[0] = 34u;
            this.Region217[1] = 2u;
            this.Region068[0] = 48u;
            this.Region068[1] = 2u;
            this.Region069[0] = 50u;
            this.Region069[1] = 1u;
            this.Region065[0] = 51u;
            this.Region065[1] = 1u;
            this.Region056[0] = 52u;
            this.Region056[1] = 2u;
            this.Region045[0] = 54u;
            this.Region045[1] = 2u;
            this.Region307[0] = 56u;
            this.Region307[1] = 2u;
            this.Region138[0] = 58u;
            this.Region138[1] = 1u;
            this.Region061[0] = 59u;
            this.Region061[1] = 1u;
            this.Region066[0] = 60u;
            this.Region066[1] = 2u;
            this.Region067[0] = 62u;
            this.Region067[1] = 2u;
            this.Region072[0] = 64u;
            this.Region072[1] = 1u;
            this.Region080[0] = 65u;
            this.Region080[1] = 6u;
            this.Region332[0] = 80u;
            this.Region332[1] = 2u;
            this.Region331[0] = 82u;
            this.Region331[1] = 2u;
            this.Region326[0] = 84u;
            this.Region326[1] = 1u;
            this.Region330[0] = 85u;
            this.Region330[1] = 1u;
            this.Region329[0] = 86u;
            this.Region329[1] = 2u;
            this.Region328[0] = 88u;
            this.Region328[1] = 2u;
            this.Region327[0] = 90u;
            this.Region327[1] = 1u;
            this.Region271[0] = 112u;
            this.Region271[1] = 2u;
            this.Region270[0] = 114u;
            this.Region270[1] = 2u;
            this.Region269[0] = 116u;
            this.Region269[1] = 2u;
            this.Region272[0] = 118u;
            this.Region272[1] = 2u;
            this.Region268[0] = 120u;
            this.Region268[1] = 4u;
            this.Region106[0] = 126u;
            this.Region106[1] = 2u;
            this.Region214[0] = 128u;
            this.Region214[1] = 1u;
            this.Region212[0] = 131u;
            this.Region212[1] = 1u;
            this.Region204[0] = 133u;
            this.Region204[1] = 1u;
            this.Region201[0] = 135u;
            this.Region201[1] = 1u;
            this.Region202[0] = 136u;
            this.Region202[1] = 2u;
            this.Region203[0] = 138u;
            this.Region203[1] = 2u;
            this.Region213[0] = 140u;
            this.Region213[1] = 16u;
            this.Region200[0] = 156u;
            this.Region200[1] = 16u;
            this.Region211[0] = 172u;
            this.Region211[1] = 4u;
            this.Region207[0] = 176u;
            this.Region207[1] = 1u;
            this.Region206[0] = 177u;
            this.Region206[1] = 1u;
            this.Region205[0] = 178u;
            this.Region205[1] = 2u;
            this.Region209[0] = 180u;
            this.Region209[1] = 4u;
            this.Region210[0] = 184u;
            this.Region210[1] = 2u;
            this.Region208[0] = 186u;
            this.Region208[1] = 2u;
            this.Region306[0] = 192u;
            this.Region306[1] = 2u;
            this.Region149[0] = 194u;
            this.Region149[1] = 2u;
            this.Region276[0] = 196u;
            this.Region276[1] = 2u;
            this.Region156[0] = 198u;
            this.Region156[1] = 2u;
            this.Region144[0] = 200u;
            this.Region144[1] = 1u;
            this.Region175[0] = 201u;
            this.Region175[1] = 1u;
            this.Region274[0] = 202u;
            this.Region274[1] = 6u;
            this.Region158[0] = 210u;
            this.Region158[1] = 2u;
            this.Region246[0] = 212u;
            this.Region246[1] = 2u;
            this.Region247[0] = 214u;
            this.Region247[1] = 2u;
            this.Region093[0] = 240u;
            this.Region093[1] = 1u;
            this.Region094[0] = 241u;
            this.Region094[1] = 1u;
            this.Region095[0] = 242u;
            this.Region095[1] = 1u;
            this.Region096[0] = 243u;
            this.Region096[1] = 1u;
            if (level < 5)
            {
                this.Region181[0] = 256u;
                this.Region181[1] = 1u;
                this.Region001[0] = 257u;
                this.Region001[1] = 1u;
                this.Region002[0] = 258u;
                this.Region002[1] = 1u;
                this.Region003[0] = 259u;
                this.Region003[1] = 2u;
                this.Region005[0] = 261u;
                this.Region005[1] = 1u;
                this.Region006[0] = 262u;
                this.Region006[1] = 1u;
                this.Region007[0] = 263u;
                this.Region007[1] = 2u;
                this.Region009[0] = 265u;
                this.Region009[1] = 1u;
                this.Region010[0] = 266u;
                this.Region010[1] = 1u;
                this.Region011[0] = 267u;
                this.Region011[1] = 2u;
                this.Region013[0] = 269u;
                this.Region013[1] = 1u;
                this.Region014[0] = 270u;
                this.Region014[1] = 1u;
                this.Region015[0] = 271u;
                this.Region015[1] = 2u;
            }
            else
            {
                this.Region181[0] = 256u;
                this.Region181[1] = 1u;
                this.Region001[0] = 257u;
                this.Region001[1] = 1u;
                this.Region002[0] = 258u;
                this.Region002[1] = 2u;
                this.Region003[0] = 260u;
                this.Region003[1] = 2u;
                this.Region005[0] = 262u;
                this.Region005[1] = 1u;
                this.Region006[0] = 263u;
                this.Region006[1] = 2u;
                this.Region007[0] = 265u;
                this.Region007[1] = 2u;
                this.Region009[0] = 267u;
                this.Region009[1] = 1u;
                this.Region010[0] = 268u;
                this.Region010[1] = 2u;
                this.Region011[0] = 270u;
                this.Region011[1] = 2u;
                this.Region013[0] = 272u;
                this.Region013[1] = 1u;
                this.Region014[0] = 273u;
                this.Region014[1] = 2u;
                this.Region015[0] = 275u;
                this.Region015[1] = 2u;
                this.Region017[0] = 277u;
                this.Region017[1] = 1u;
                this.Region018[0] = 278u;
                this.Region018[1] = 2u;
                this.Region019[0] = 280u;
                this.Region019[1] = 2u;
                this.Region020[0] = 282u;
                this.Region020[1] = 1u;
                this.Region021[0] = 283u;
                this.Region021[1] = 2u;
                this.Region022[0] = 285u;
                this.Region022[1] = 2u;
            }
            this.Region101[0] = 288u;
            this.Region101[1] = 1u;
            this.Region316[0] = 289u;
            this.Region316[1] = 1u;
            this.Region317[0] = 290u;
            this.Region317[1] = 1u;
            this.Region103[0] = 291u;
            this.Region103[1] = 2u;
            this.Region083[0] = 293u;
            this.Region083[1] = 1u;
            this.Region085[0] = 294u;
            this.Region085[1] = 1u;
            this.Region314[0] = 295u;
            this.Region314[1] = 1u;
            this.Region299[0] = 296u;
            this.Region299[1] = 1u;
            this.Region183[0] = 297u;
            this.Region183[1] = 1u;
            this.Region275[0] = 298u;
            this.Region275[1] = 1u;
            this.Region198[0] = 300u;
            this.Region198[1] = 16u;
            this.Region333[0] = 316u;
            this.Region333[1] = 160u;
            this.Region081[0] = 476u;
            this.Region081[1] = 2u;
            this.Region315[0] = 526u;
            this.Region315[1] = 2u;
            this.Region048[0] = 528u;
            this.Region048[1] = 2u;
            this.Region264[0] = 530u;
            this.Region264[1] = 1u;
            this.Region076[0] = 531u;
            this.Region076[1] = 2u;
            this.Region192[0] = 533u;
            this.Region192[1] = 1u;
            this.Region050[0] = 534u;
            this.Region050[1] = 60u;
            this.Region334[0] = 600u;
            this.Region334[1] = 1u;
            this.Region078[0] = 601u;
            this.Region078[1] = 1u;
            this.Region295[0] = 602u;
            this.Region295[1] = 30u;
            this.Region282[0] = 638u;
            this.Region282[1] = 2u;
            this.Region288[0] = 640u;
            this.Region288[1] = 1u;
            this.Region195[0] = 641u;
            this.Region195[1] = 1u;
            this.Region074[0] = 642u;
            this.Region074[1] = 2u;
            this.Region304[0] = 644u;
            this.Region304[1] = 2u;
            this.Region070[0] = 646u;
            this.Region070[1] = 2u;
            this.Region278[0] = 648u;
            this.Region278[1] = 2u;
            this.Region046[0] = 650u;
            this.Region046[1] = 242u;
            this.Region300[0] = 894u;
            this.Region300[1] = 2u;
            this.Region281[0] = 962u;
            this.Region281[1] = 1u;
            this.Region082[0] = 992u;
            this.Region082[1] = 1u;
            this.Region194[0] = 993u;
            this.Region194[1] = 1u;
            this.Region091[0] = 994u;
            this.Region091[1] = 4u;
            this.Region090[0] = 1000u;
            this.Region090[1] = 8u;
            this.Region308[0] = 1240u;
            this.Region308[1] = 8u;
            this.Region023[0] = 1249u;
            this.Region023[1] = 1u;
            this.Region024[0] = 1250u;
            this.Region024[1] = 2u;
            this.Region025[0] = 1252u;
            this.Region025[1] = 2u;
            this.Region027[0] = 1254u;
            this.Region027[1] = 1u;
            this.Region028[0] = 1255u;
            this.Region028[1] = 2u;
            this.Region029[0] = 1257u;
            this.Region029[1] = 2u;
            this.Region031[0] = 1259u;
            this.Region031[1] = 1u;
            this.Region032[0] = 1260u;
            this.Region032[1] = 2u;
            this.Region033[0] = 1262u;
            this.Region033[1] = 2u;
            this.Region035[0] = 1264u;
            this.Region035[1] = 1u;
            this.Region036[0] = 1265u;
            this.Region036[1] = 2u;
            this.Region037[0] = 1267u;
            this.Region037[1] = 2u;
            this.Region039[0] = 1269u;
            this.Region039[1] = 1u;
            this.Region040[0] = 1270u;
            this.Region040[1] = 2u;
            this.Region041[0] = 1272u;
            this.Region041[1] = 2u;
            this.Region042[0] = 1274u;
            this.Region042[1] = 1u;
            this.Region043[0] = 1275u;
            this.Region043[1] = 2u;
            this.Region044[0] = 1277u;
            this.Region044[1] = 2u;
            this.Region150[0] = 1280u;
            this.Region150[1] = 2u;
            this.Region157[0] = 1282u;
            this.Region157[1] = 2u;
            this.Region143[0] = 1284u;
            this.Region143[1] = 6u;
            this.Region215[0] = 1290u;
            this.Region215[1] = 2u;
            this.Region155[0] = 1294u;
            this.Region155[1] = 2u;
            this.Region154[0] = 0u;
            this.Region154[1] = ((level == 12) ? 4u : 2u);
            this.Region189[0] = 2048u;
            this.Region189[1] = 2u;
            this.Region139[0] = 2050u;
            this.Region139[1] = 4u;
            this.Region190[0] = 2054u;
            this.Region190[1] = 4u;
            this.Region104[0] = 2058u;
            this.Region104[1] = 4u;
            this.Region098[0] = 2062u;
            this.Region098[1] = 4u;
            this.Region054[0] = 2066u;
            this.Region054[1] = 4u;
            this.Region188[0] = 2070u;
            this.Region188[1] = 2u;
            this.Region318[0] = 2072u;
            this.Region318[1] = 4u;
            this.Region319[0] = 2076u;
            this.Region319[1] = 4u;
            this.Region320[0] = 2080u;
            this.Region320[1] = 4u;
            this.Region321[0] = 2084u;
            this.Region321[1] = 4u;
            this.Region092[0] = 2088u;
            this.Region092[1] = 2u;
            this.Region339[0] = 2090u;
            this.Region339[1] = 2u;
            this.Region179[0] = 2304u;
            this.Region179[1] = 48u;
            this.Region178[0] = 2352u;
            this.Region178[1] = 2u;
            this.Region180[0] = 2354u;
            this.Region180[1] = 48u;
            this.Region177[0] = 2402u;
            this.Region177[1] = 48u;
            this.Region176[0] = 2450u;
            this.Region176[1] = 48u;
            this.Region337[0] = 2498u;
            this.Region337[1] = 50u;
            this.Region336[0] = 2548u;
            this.Region336[1] = 2u;
            this.Region191[0] = 2560u;
            this.Region191[1] = 1u;
            this.Region273[0] = 2561u;
            this.Region273[1] = 1u;
            this.Region338[0] = 2562u;
            this.Region338[1] = 33u;
            this.Region340[0] = 2595u;
            this.Region340[1] = 32u;
            this.Region049[0] = 3072u;
            this.Region049[1] = 2u;
            this.Region265[0] = 3074u;
            this.Region265[1] = 1u;
            this.Region077[0] = 3075u;
            this.Region077[1] = 2u;
            this.Region193[0] = 3077u;
            this.Region193[1] = 1u;
            this.Region051[0] = 3078u;
            this.Region051[1] = 60u;
            this.Region335[0] = 3144u;
            this.Region335[1] = 1u;
            this.Region079[0] = 3145u;
            this.Region079[1] = 1u;
            this.Region296[0] = 3146u;
            this.Region296[1] = 30u;
            this.Region283[0] = 3182u;
            this.Region283[1] = 2u;
            this.Region289[0] = 3184u;
            this.Region289[1] = 1u;
            this.Region196[0] = 3185u;
            this.Region196[1] = 1u;
            this.Region075[0] = 3186u;
            this.Region075[1] = 2u;
            this.Region305[0] = 3188u;
            this.Region305[1] = 2u;
            this.Region071[0] = 3190u;
            this.Region071[1] = 2u;
            this.Region279[0] = 3192u;
            this.Region279[1] = 2u;
            this.Region047[0] = 3194u;
            this.Region047[1] = 242u;
            this.Region301[0] = 3438u;
            this.Region301[1] = 2u;
            this.Region224[0] = 0u;
            this.Region224[1] = 6u;
            this.Region229[0] = 6u;
            this.Region229[1] = 2u;
            this.Region236[0] = 8u;
            this.Region236[1] = 6u;
            this.Region240[0] = AlertSettingsMapper.HeaderLength;
            this.Region240[1] = 1u;
            this.Region231[0] = 25u;
            this.Region231[1] = 1u;
            this.Region241[0] = 26u;
            this.Region241[1] = 4u;
            this.Region242[0] = 30u;
            this.Region242[1] = 1u;
            this.Region243[0] = 32u;
            this.Region243[1] = 1u;
        }
        private void LoadFirmware4Map()
        {
            this.Region084[0] = 0u;
            this.Region084[1] = 1u;
            this.Region219[0] = 1u;
            this.Region219[1] = 1u;
            this.Region056[0] = 8u;
            this.Region056[1] = 2u;
            this.Region069[0] = 10u;
            this.Region069[1] = 2u;
            this.Region063[0] = 12u;
            this.Region063[1] = 2u;
            this.Region216[0] = 14u;
            this.Region216[1] = 2u;
            this.Region199[0] = 16u;
            this.Region199[1] = 5u;
            this.Region142[0] = 21u;
            this.Region142[1] = 10u;
            this.Region097[0] = 31u;
            this.Region097[1] = 1u;
            this.Region066[0] = 32u;
            this.Region066[1] = 2u;
            this.Region067[0] = 34u;
            this.Region067[1] = 2u;
            this.Region197[0] = 62u;
            this.Region282[1] = 2u;
            this.Region048[0] = 64u;
            this.Region048[1] = 2u;
            this.Region264[0] = 66u;
            this.Region264[1] = 1u;
            this.Region076[0] = 67u;
            this.Region076[1] = 2u;
            this.Region192[0] = 69u;
            this.Region192[1] = 1u;
            this.Region050[0] = 70u;
            this.Region050[1] = 36u;
            this.Region334[0] = 106u;
            this.Region334[1] = 1u;
            this.Region078[0] = 107u;
            this.Region078[1] = 1u;
            this.Region295[0] = 108u;
            this.Region295[1] = 12u;
            this.Region282[0] = 126u;
            this.Region282[1] = 2u;
            this.Region306[0] = 128u;
            this.Region306[1] = 2u;
            this.Region149[0] = 130u;
            this.Region149[1] = 2u;
            this.Region276[0] = 132u;
            this.Region276[1] = 2u;
            this.Region156[0] = 134u;
            this.Region156[1] = 2u;
            this.Region045[0] = 136u;
            this.Region045[1] = 2u;
            this.Region138[0] = 138u;
            this.Region138[1] = 1u;
            this.Region065[0] = 139u;
            this.Region065[1] = 1u;
            this.Region140[0] = 140u;
            this.Region140[1] = 1u;
            this.Region217[0] = 142u;
            this.Region217[1] = 2u;
            this.Region101[0] = 144u;
            this.Region101[1] = 1u;
            this.Region316[0] = 145u;
            this.Region316[1] = 1u;
            this.Region317[0] = 146u;
            this.Region317[1] = 1u;
            this.Region103[0] = 147u;
            this.Region103[1] = 2u;
            this.Region085[0] = 149u;
            this.Region085[1] = 1u;
            this.Region314[0] = 150u;
            this.Region314[1] = 1u;
            this.Region299[0] = 151u;
            this.Region299[1] = 1u;
            this.Region183[0] = 152u;
            this.Region183[1] = 1u;
            this.Region275[0] = 153u;
            this.Region275[1] = 2u;
            this.Region218[0] = 155u;
            this.Region218[1] = 1u;
            this.Region086[0] = 156u;
            this.Region086[1] = 4u;
            this.Region144[0] = 160u;
            this.Region144[1] = 1u;
            this.Region181[0] = 161u;
            this.Region181[1] = 1u;
            this.Region001[0] = 162u;
            this.Region001[1] = 1u;
            this.Region002[0] = 163u;
            this.Region002[1] = 2u;
            this.Region004[0] = 165u;
            this.Region004[1] = 2u;
            this.Region003[0] = 167u;
            this.Region003[1] = 2u;
            this.Region005[0] = 169u;
            this.Region005[1] = 1u;
            this.Region006[0] = 170u;
            this.Region006[1] = 2u;
            this.Region008[0] = 172u;
            this.Region008[1] = 2u;
            this.Region007[0] = 174u;
            this.Region007[1] = 2u;
            this.Region009[0] = 176u;
            this.Region009[1] = 1u;
            this.Region010[0] = 177u;
            this.Region010[1] = 2u;
            this.Region012[0] = 179u;
            this.Region012[1] = 2u;
            this.Region011[0] = 181u;
            this.Region011[1] = 2u;
            this.Region013[0] = 183u;
            this.Region013[1] = 1u;
            this.Region014[0] = 184u;
            this.Region014[1] = 2u;
            this.Region016[0] = 186u;
            this.Region016[1] = 2u;
            this.Region015[0] = 188u;
            this.Region015[1] = 2u;
            this.Region198[0] = 192u;
            this.Region198[1] = 16u;
            this.Region333[0] = 208u;
            this.Region333[1] = 46u;
            this.Region315[0] = 254u;
            this.Region315[1] = 2u;
            this.Region277[0] = 0u;
            this.Region277[1] = 1u;
            this.Region175[0] = 1u;
            this.Region175[1] = 1u;
            this.Region263[0] = 2u;
            this.Region263[1] = 4u;
            this.Region150[0] = 6u;
            this.Region150[1] = 2u;
            this.Region157[0] = 8u;
            this.Region157[1] = 2u;
            this.Region143[0] = 10u;
            this.Region143[1] = 4u;
            this.Region274[0] = 14u;
            this.Region274[1] = 4u;
            this.Region307[0] = 18u;
            this.Region307[1] = 2u;
            this.Region158[0] = 20u;
            this.Region158[1] = 2u;
            this.Region058[0] = 22u;
            this.Region058[1] = 1u;
            this.Region057[0] = 23u;
            this.Region057[1] = 1u;
            this.Region118[0] = 24u;
            this.Region118[1] = 2u;
            this.Region112[0] = 26u;
            this.Region112[1] = 2u;
            this.Region169[0] = 28u;
            this.Region169[1] = 2u;
            this.Region163[0] = 30u;
            this.Region163[1] = 2u;
            this.Region197[0] = 32u;
            this.Region197[1] = 2u;
            this.Region154[0] = 64u;
            this.Region154[1] = 2u;
            this.Region239[0] = 0u;
            this.Region239[1] = 1u;
            this.Region235[0] = 1u;
            this.Region235[1] = 1u;
            this.Region238[0] = 2u;
            this.Region238[1] = 4u;
            this.Region221[0] = 23u;
            this.Region221[1] = 1u;
            this.Region240[0] = 32u;
            this.Region240[1] = 1u;
            this.Region231[0] = 33u;
            this.Region231[1] = 1u;
            this.Region242[0] = 34u;
            this.Region242[1] = 1u;
            this.Region233[0] = 45u;
            this.Region233[1] = 1u;
            this.Region234[0] = 46u;
            this.Region234[1] = 1u;
        }
        private void ApplyFirmware247Override()
        {
            this.Region240[0] = 24u;
            this.Region240[1] = 1u;
        }
    }
}
