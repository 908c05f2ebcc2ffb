using System.Windows.Forms;
using FTD2XX_NET;

namespace Devices
{
    partial class FirmwareProfile
    {
        private byte firmware;
        private byte revision;
        /// <summary>
        /// Each region holds a start address at index 0 and a length in bytes at index 1. The
        /// values are meaningful only after the constructor has chosen a loader for the firmware
        /// generation.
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
        internal readonly uint[] Region045;
        internal readonly uint[] Region046;
        internal readonly uint[] Region047;
        internal readonly uint[] Region048;
        internal readonly uint[] Region049;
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
        internal readonly uint[] Region090;
        internal readonly uint[] Region091;
        internal readonly uint[] Region092;
        internal readonly uint[] Region093;
        internal readonly uint[] Region094;
        internal readonly uint[] Region095;
        internal readonly uint[] Region096;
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
        internal readonly uint[] Region192;
        internal readonly uint[] Region193;
        internal readonly uint[] Region194;
        internal readonly uint[] Region195;
        internal readonly uint[] Region196;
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
        internal readonly uint[] Region240;
        internal readonly uint[] Region241;
        internal readonly uint[] Region242;
        internal readonly uint[] Region243;
        internal readonly uint[] Region244;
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
        internal readonly uint[] Region274;
        internal readonly uint[] Region275;
        internal readonly uint[] Region276;
        internal readonly uint[] Region277;
        internal readonly uint[] Region278;
        internal readonly uint[] Region279;
        internal readonly uint[] Region280;
        internal readonly uint[] Region281;
        internal readonly uint[] Region282;
        internal readonly uint[] Region283;
        internal readonly uint[] Region284;
        internal readonly uint[] Region285;
        internal readonly uint[] Region286;
        internal readonly uint[] Region287;
        internal readonly uint[] Region288;
        internal readonly uint[] Region289;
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
        internal readonly uint[] Region313;
        internal readonly uint[] Region314;
        internal readonly uint[] Region315;
        internal readonly uint[] Region316;
        internal readonly uint[] Region317;
        internal readonly uint[] Region318;
        internal readonly uint[] Region319;
        internal readonly uint[] Region320;
        internal readonly uint[] Region321;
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
        /// Firmware generation number. It is held separately from the values passed to the
        /// constructor, and only this accessor reads or writes it.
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
        /// Revision number, held in the same way as Firmware.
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
        /// <summary>
        /// Builds the memory map for one firmware generation and revision. Every region is a
        /// two-element array: index 0 is the start address and index 1 is the length in bytes. A
        /// region that the selected loader does not set stays {0, 0}, so a length of 0 marks a
        /// field that this generation lacks. The supported flag is set to false before any checks.
        /// It becomes true only when one of the firmware and revision pairs below matches. The
        /// revision bounds are exclusive: "revision &lt; 3" accepts revisions 0, 1 and 2. The
        /// variant only affects firmware 1.
        /// </summary>
        internal FirmwareProfile(byte firmware, byte revision, ref bool supported, byte variant = 255)
        {
            // All regions are allocated with two elements before any loader runs. This lets each
            // loader write only the entries it knows about, and leaves the rest at {0, 0}. The
            // order of allocation has no effect. The fields are readonly, so the array references
            // never change, but each loader writes into the elements.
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
            // Cleared here so that every path which returns without matching a branch reports the
            // pair as unsupported. This holds even though the region arrays have already been
            // allocated.
            supported = false;
            // Firmware 247 matches none of the branches below, so it is still reported as
            // unsupported. Its only effect is to set Region240. This runs before the dispatch, so
            // the loaders that later write Region240 for other generations always win over it.
            if (firmware == 247)
            {
                this.ApplyFirmware247Override();
            }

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
            if (firmware == 9 && revision < 3)
            {
                this.LoadFirmware9Map();
                supported = true;
                return;
            }
            // Firmware 10 uses the same map as firmware 9 and accepts the same revision range, 0
            // to 2.
            if (firmware == 10 && revision < 3)
            {
                this.LoadFirmware9Map();
                supported = true;
                return;
            }
            if (firmware == 11 && revision < 1)
            {
                this.LoadFirmware11Map();
                supported = true;
                return;
            }
            if (firmware == 6 && revision < 7)
            {
                // Revisions 3 and 4 of firmware 6 are reported as unsupported, and no map is
                // loaded. Revisions 0 to 2 and 5 to 6 pass the revision as the level for
                // LoadExtendedMap. For example, revision 2 gets the layout for levels below 5, and
                // revision 6 gets the layout for 5 and up.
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
                // Firmware 7 ignores its revision when choosing a layout. It always loads the
                // extended map as level 7, which takes the layout for levels 5 and up.
                if (firmware == 7 && revision < 3)
                {
                    this.LoadExtendedMap(7);
                    supported = true;
                    return;
                }
                if (firmware == 4 && revision < 1)
                {
                    this.LoadFirmware4Map();
                    supported = true;
                    return;
                }
                if (firmware == 8 && revision < 1)
                {
                    this.LoadExtendedMap(8);
                    supported = true;
                    return;
                }
                // This branch has no return of its own. The return after it ends the constructor
                // either way. Firmware and revision pairs that reach here without a match leave
                // supported false.
                if (firmware == 12 && revision < 1)
                {
                    this.LoadExtendedMap(12);
                    supported = true;
                }
                return;
            }
        }
        /// <summary>
        /// Layout for firmware 1, revisions 0 to 4. The variant changes only Region142 and
        /// Region097; see the branch below.
        /// </summary>
        private void LoadFirmware1Map(byte variant)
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
            // The default variant of 255 takes the second branch. Both branches end at byte 31, so
            // the entries from 32 onward do not move. With variant 0 or 1, Region142 covers bytes
            // 21 to 29 and Region097 covers 30 to 31. Otherwise, Region142 covers 21 to 30 and
            // Region097 is the single byte 31.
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
            // This 38-byte field covers 88 to 125. Region315 starts at 126.
            this.Region333[1] = 38u;
            this.Region315[0] = 126u;
            this.Region315[1] = 2u;
            this.Region282[0] = 128u;
            this.Region282[1] = 2u;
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
            this.Region154[0] = 192u;
            this.Region154[1] = 2u;
            // From here the start addresses drop back to low values such as 16 and 20, so they do
            // not continue the sequence above. These entries cannot be checked for overlap against
            // the earlier ones by comparing addresses.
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
        /// <summary>
        /// Layout for firmware 2, revisions 0 to 2. Up to Region055 at 57 it matches firmware 1
        /// with variant 2 or more. After that, different fields take the following addresses.
        /// </summary>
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
            // This field is 36 bytes here because it starts at 90 instead of 88, and it still ends
            // at 125. Region315 follows at 126, as it does for firmware 1 and 3.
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
            // Start addresses restart at low values here, as they do in the other loaders. Only
            // entries within the same run can be compared for overlap.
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
        /// <summary>
        /// Layout for firmware 3, revisions 0 and 1. It is close to firmware 1. It adds Region065,
        /// Region056, Region045, Region138 and Region063, and puts Region056 and Region045 where
        /// firmware 1 has Region297, Region298 and Region141.
        /// </summary>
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
            // This field is 36 bytes here, covering 131 to 166. For firmware 1 and 5 it is 40
            // bytes, so the entries that follow start 4 bytes earlier than in those maps.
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
        /// <summary>
        /// Layout for firmware 5, revisions 0 to 2. It adds a repeating group from 57: a 1-byte
        /// field, a 1-byte field, then a 2-byte field, so each group is 4 bytes and the next starts
        /// 4 bytes later.
        /// </summary>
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
            // Region313 and Region314 lie inside the two bytes of Region045 (14 and 15). They give
            // byte-level access to the same memory as the two-byte field. A write through either
            // view changes the other.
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
            // Region001, Region002 and Region003 at 57, 58 and 59 start the repeating groups.
            // Region004, Region008, Region012 and Region016 are used only by firmware 4, so they
            // stay {0, 0} here.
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
            // This field is 12 bytes for firmware 5 (176 to 187), against 15 bytes for firmware 1
            // to 3. Region064 starts at 188.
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
            // This 242-byte field covers bytes 202 to 443. The next entry starts at 446, so bytes
            // 444 and 445 belong to no entry in this map.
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
            // Start addresses restart at 16 here, so this run does not continue the addresses
            // above 700.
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
        /// <summary>
        /// Layout for firmware 9, and also for firmware 10. Compared with firmware 1 to 5, many
        /// fields move to much higher addresses, such as Region282 at 448.
        /// </summary>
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
            // This field is 52 bytes, covering 454 to 505. Region063 starts at 509.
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
            // This 242-byte field covers 522 to 763. The next entry, Region300, starts at 766.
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
            // Region239 starts at 0, so start addresses here begin a new run. These entries are
            // not in order with the high addresses set earlier.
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
        /// <summary>
        /// Layout for firmware 11, revision 0 only. Up to 134 it follows the firmware 9 layout.
        /// After that, several fields grow from 2 to 4 bytes; for example, Region263 and Region114
        /// are 4 bytes here. Later entries shift accordingly.
        /// </summary>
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
            // The addresses jump from 768 to 7344. Region185 and Region186, already set at 166 and
            // 168 above, are set again here to 7352 and 7354. Only these later values remain after
            // the loader returns.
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
            // Start addresses restart at 0 here, as they do in the firmware 9 loader.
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
        /// <summary>
        /// Shared layout for firmware 6, 7, 8 and 12. The level argument selects the variant: below
        /// 5 versus 5 and up for the block starting at 256, and level 12 for the length of
        /// Region154. All other entries are the same for every level.
        /// </summary>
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
            // Region093 to Region096 are single bytes at 240 to 243. From 244, nothing is assigned
            // up to 256, where the level-dependent block begins.
            this.Region093[0] = 240u;
            this.Region093[1] = 1u;
            this.Region094[0] = 241u;
            this.Region094[1] = 1u;
            this.Region095[0] = 242u;
            this.Region095[1] = 1u;
            this.Region096[0] = 243u;
            this.Region096[1] = 1u;
            // Levels below 5 and levels 5 and up use different layouts for the same entries from
            // 256 onward. Below 5, Region002 is 1 byte and Region003 starts at 259. From 5 onward,
            // Region002 is 2 bytes and Region003 starts at 260. Every later entry in this block
            // shifts the same way. Only the higher layout fills Region017 through Region022, so
            // those stay {0, 0} for levels 0 to 2. Callers pass 7, 8 and 12 directly, so those
            // generations always take the second branch.
            if (level < 5)
            {
                this.Region181[0] = 256u;
                this.Region181[1] = 1u;
                // Each group below level 5 is 1 + 1 + 2 bytes. For example, Region001 is at 257,
                // Region002 at 258 and Region003 at 259 to 260, so the next group starts at 261.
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
                // Each group from level 5 is 1 + 2 + 2 bytes. For example, Region001 is at 257,
                // Region002 at 258 to 259 and Region003 at 260 to 261, so the next group starts at
                // 262.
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
            // Region101 starts at 288 for every level. The level-dependent block ends at 272 for
            // levels below 5 and at 287 for levels 5 and up, so both layouts fit before this
            // point.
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
            // This 160-byte field covers 316 to 475. Region081 starts directly after it at 476.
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
            // This 60-byte field covers 534 to 593. Region334 starts at 600, leaving 594 to 599
            // unassigned.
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
            // This 242-byte field covers 650 to 891. Region300 follows at 894.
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
            // Groups of 1 + 2 + 2 bytes again. Region023 is at 1249, Region024 at 1250 and
            // Region025 at 1252, so the next group starts at 1254 and the last one ends at 1278.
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
            // Region154 restarts at address 0. It is not part of the run of addresses counting up
            // to 1294.
            this.Region154[0] = 0u;
            // Region154 starts at 0 in this layout. Its length is 4 only for level 12 and 2 for
            // every other level.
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
            // The four 48-byte blocks start at 2304, 2354, 2402 and 2450. A 2-byte Region178 sits
            // between the first and second block at 2352.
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
            // This 33-byte field covers 2562 to 2594. Region340 starts at 2595 and takes 32 bytes,
            // ending at 2626.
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
            // This 60-byte field covers 3078 to 3137. Region335 starts at 3144.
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
            // This 242-byte field covers 3194 to 3435. Region301 follows at 3438.
            this.Region047[1] = 242u;
            this.Region301[0] = 3438u;
            this.Region301[1] = 2u;
            // Region224 starts at 0, so addresses here begin a new run. Entries from this point
            // are not comparable with the addresses above 3000.
            this.Region224[0] = 0u;
            this.Region224[1] = 6u;
            this.Region229[0] = 6u;
            this.Region229[1] = 2u;
            this.Region236[0] = 8u;
            this.Region236[1] = 6u;
            // The start of this entry comes from AlertSettingsMapper.HeaderLength instead of a
            // fixed number. Changing that constant moves this entry, and it may then overlap the
            // entries set from 25 onward.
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
        /// <summary>
        /// Layout for firmware 4 with revision 0 only. It shares field names with the extended map
        /// but puts them at different addresses. For example, Region056 is at 8 here but at 52 in
        /// the extended map.
        /// </summary>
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
            // Each group here is a 1-byte field followed by three 2-byte fields. For example,
            // Region001 is at 162, then Region002 at 163, Region004 at 165 and Region003 at 167.
            // Every group is 7 bytes long, so the next group starts at 169.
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
            // Start addresses restart at 0 here. Region154 at 64 and the entries that follow
            // belong to later runs of their own.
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
            // Another run starts at 0 here. It is separate from the run that begins at Region277.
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
        /// <summary>
        /// Sets only Region240, to a 1-byte field at 24. It is called before the dispatch, so it
        /// fills nothing else.
        /// </summary>
        private void ApplyFirmware247Override()
        {
            this.Region240[0] = 24u;
            this.Region240[1] = 1u;
        }
    }
}
