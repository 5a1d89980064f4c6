namespace RenreTor
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Drawing;
    using System.Windows.Forms;

    public partial class OBLENOR : Form
    {
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(RenreTor.OBLENOR));
            System.Windows.Forms.TreeNode treeNode1 = new System.Windows.Forms.TreeNode("SG Number");
            System.Windows.Forms.TreeNode treeNode2 = new System.Windows.Forms.TreeNode("SG Name");
            System.Windows.Forms.TreeNode treeNode3 = new System.Windows.Forms.TreeNode("Min Green");
            System.Windows.Forms.TreeNode treeNode4 = new System.Windows.Forms.TreeNode("Vehicle Extension");
            System.Windows.Forms.TreeNode treeNode5 = new System.Windows.Forms.TreeNode("Max 1");
            System.Windows.Forms.TreeNode treeNode6 = new System.Windows.Forms.TreeNode("Yellow");
            System.Windows.Forms.TreeNode treeNode7 = new System.Windows.Forms.TreeNode("Red Clearance");
            System.Windows.Forms.TreeNode treeNode8 = new System.Windows.Forms.TreeNode("Ped SG Number");
            System.Windows.Forms.TreeNode treeNode9 = new System.Windows.Forms.TreeNode("Walk");
            System.Windows.Forms.TreeNode treeNode10 = new System.Windows.Forms.TreeNode("Ped Clear (FDW)");
            System.Windows.Forms.TreeNode treeNode11 = new System.Windows.Forms.TreeNode("Start Up");
            System.Windows.Forms.TreeNode treeNode12 = new System.Windows.Forms.TreeNode("Min Recall");
            System.Windows.Forms.TreeNode treeNode13 = new System.Windows.Forms.TreeNode("Max Recall");
            System.Windows.Forms.TreeNode treeNode14 = new System.Windows.Forms.TreeNode("Ped Recall");
            System.Windows.Forms.TreeNode treeNode15 = new System.Windows.Forms.TreeNode("Soft Recall");
            System.Windows.Forms.TreeNode treeNode16 = new System.Windows.Forms.TreeNode("NSE Max Recall");
            System.Windows.Forms.TreeNode treeNode17 = new System.Windows.Forms.TreeNode("Dual Entry");
            System.Windows.Forms.TreeNode treeNode18 = new System.Windows.Forms.TreeNode("Max Speed");
            System.Windows.Forms.TreeNode treeNode19 = new System.Windows.Forms.TreeNode("Basic", new System.Windows.Forms.TreeNode[] {
            treeNode1,
            treeNode2,
            treeNode3,
            treeNode4,
            treeNode5,
            treeNode6,
            treeNode7,
            treeNode8,
            treeNode9,
            treeNode10,
            treeNode11,
            treeNode12,
            treeNode13,
            treeNode14,
            treeNode15,
            treeNode16,
            treeNode17,
            treeNode18});
            System.Windows.Forms.TreeNode treeNode20 = new System.Windows.Forms.TreeNode("Max 2");
            System.Windows.Forms.TreeNode treeNode21 = new System.Windows.Forms.TreeNode("Max 3");
            System.Windows.Forms.TreeNode treeNode22 = new System.Windows.Forms.TreeNode("Max Extension");
            System.Windows.Forms.TreeNode treeNode23 = new System.Windows.Forms.TreeNode("Red Revert");
            System.Windows.Forms.TreeNode treeNode24 = new System.Windows.Forms.TreeNode("CS Min Green");
            System.Windows.Forms.TreeNode treeNode25 = new System.Windows.Forms.TreeNode("Added Initial");
            System.Windows.Forms.TreeNode treeNode26 = new System.Windows.Forms.TreeNode("Max Initial");
            System.Windows.Forms.TreeNode treeNode27 = new System.Windows.Forms.TreeNode("Min Gap");
            System.Windows.Forms.TreeNode treeNode28 = new System.Windows.Forms.TreeNode("Reduce After");
            System.Windows.Forms.TreeNode treeNode29 = new System.Windows.Forms.TreeNode("Time To Reduce");
            System.Windows.Forms.TreeNode treeNode30 = new System.Windows.Forms.TreeNode("Delayed Walk");
            System.Windows.Forms.TreeNode treeNode31 = new System.Windows.Forms.TreeNode("Walk Expand");
            System.Windows.Forms.TreeNode treeNode32 = new System.Windows.Forms.TreeNode("Walk Rest");
            System.Windows.Forms.TreeNode treeNode33 = new System.Windows.Forms.TreeNode("Ped Recycle");
            System.Windows.Forms.TreeNode treeNode34 = new System.Windows.Forms.TreeNode("Ped Scramble");
            System.Windows.Forms.TreeNode treeNode35 = new System.Windows.Forms.TreeNode("Yellow Lock");
            System.Windows.Forms.TreeNode treeNode36 = new System.Windows.Forms.TreeNode("Red Lock");
            System.Windows.Forms.TreeNode treeNode37 = new System.Windows.Forms.TreeNode("No Term Call");
            System.Windows.Forms.TreeNode treeNode38 = new System.Windows.Forms.TreeNode("Cond. Service");
            System.Windows.Forms.TreeNode treeNode39 = new System.Windows.Forms.TreeNode("CNA");
            System.Windows.Forms.TreeNode treeNode40 = new System.Windows.Forms.TreeNode("Advanced", new System.Windows.Forms.TreeNode[] {
            treeNode20,
            treeNode21,
            treeNode22,
            treeNode23,
            treeNode24,
            treeNode25,
            treeNode26,
            treeNode27,
            treeNode28,
            treeNode29,
            treeNode30,
            treeNode31,
            treeNode32,
            treeNode33,
            treeNode34,
            treeNode35,
            treeNode36,
            treeNode37,
            treeNode38,
            treeNode39});
            System.Windows.Forms.TreeNode treeNode41 = new System.Windows.Forms.TreeNode("Timing by SG", new System.Windows.Forms.TreeNode[] {
            treeNode19,
            treeNode40});
            System.Windows.Forms.TreeNode treeNode42 = new System.Windows.Forms.TreeNode("Splits");
            System.Windows.Forms.TreeNode treeNode43 = new System.Windows.Forms.TreeNode("Splits Extension");
            System.Windows.Forms.TreeNode treeNode44 = new System.Windows.Forms.TreeNode("Floating Green");
            System.Windows.Forms.TreeNode treeNode45 = new System.Windows.Forms.TreeNode("Perm Min Green");
            System.Windows.Forms.TreeNode treeNode46 = new System.Windows.Forms.TreeNode("Min Green");
            System.Windows.Forms.TreeNode treeNode47 = new System.Windows.Forms.TreeNode("Alternate Max");
            System.Windows.Forms.TreeNode treeNode48 = new System.Windows.Forms.TreeNode("Veh Extension");
            System.Windows.Forms.TreeNode treeNode49 = new System.Windows.Forms.TreeNode("Transition Min");
            System.Windows.Forms.TreeNode treeNode50 = new System.Windows.Forms.TreeNode("Transition Max");
            System.Windows.Forms.TreeNode treeNode51 = new System.Windows.Forms.TreeNode("Force Off");
            System.Windows.Forms.TreeNode treeNode52 = new System.Windows.Forms.TreeNode("Permissive Start");
            System.Windows.Forms.TreeNode treeNode53 = new System.Windows.Forms.TreeNode("Permissive End");
            System.Windows.Forms.TreeNode treeNode54 = new System.Windows.Forms.TreeNode("Max 2");
            System.Windows.Forms.TreeNode treeNode55 = new System.Windows.Forms.TreeNode("Max 3");
            System.Windows.Forms.TreeNode treeNode56 = new System.Windows.Forms.TreeNode("Floating Force Off");
            System.Windows.Forms.TreeNode treeNode57 = new System.Windows.Forms.TreeNode("Coordinated");
            System.Windows.Forms.TreeNode treeNode58 = new System.Windows.Forms.TreeNode("Walk Rest");
            System.Windows.Forms.TreeNode treeNode59 = new System.Windows.Forms.TreeNode("Ped Recall");
            System.Windows.Forms.TreeNode treeNode60 = new System.Windows.Forms.TreeNode("Min Recall");
            System.Windows.Forms.TreeNode treeNode61 = new System.Windows.Forms.TreeNode("Max Recall");
            System.Windows.Forms.TreeNode treeNode62 = new System.Windows.Forms.TreeNode("NSE Max Recall");
            System.Windows.Forms.TreeNode treeNode63 = new System.Windows.Forms.TreeNode("Veh Omit");
            System.Windows.Forms.TreeNode treeNode64 = new System.Windows.Forms.TreeNode("Ped Omit");
            System.Windows.Forms.TreeNode treeNode65 = new System.Windows.Forms.TreeNode("Max Inhibit");
            System.Windows.Forms.TreeNode treeNode66 = new System.Windows.Forms.TreeNode("Lead");
            System.Windows.Forms.TreeNode treeNode67 = new System.Windows.Forms.TreeNode("CNA");
            System.Windows.Forms.TreeNode treeNode68 = new System.Windows.Forms.TreeNode("Veh=Ped Permissive");
            System.Windows.Forms.TreeNode treeNode69 = new System.Windows.Forms.TreeNode("WF Delay");
            System.Windows.Forms.TreeNode treeNode70 = new System.Windows.Forms.TreeNode("WF Num Stops");
            System.Windows.Forms.TreeNode treeNode71 = new System.Windows.Forms.TreeNode("WF Queue Length");
            System.Windows.Forms.TreeNode treeNode72 = new System.Windows.Forms.TreeNode("Pattern 1", new System.Windows.Forms.TreeNode[] {
            treeNode42,
            treeNode43,
            treeNode44,
            treeNode45,
            treeNode46,
            treeNode47,
            treeNode48,
            treeNode49,
            treeNode50,
            treeNode51,
            treeNode52,
            treeNode53,
            treeNode54,
            treeNode55,
            treeNode56,
            treeNode57,
            treeNode58,
            treeNode59,
            treeNode60,
            treeNode61,
            treeNode62,
            treeNode63,
            treeNode64,
            treeNode65,
            treeNode66,
            treeNode67,
            treeNode68,
            treeNode69,
            treeNode70,
            treeNode71});
            System.Windows.Forms.TreeNode treeNode73 = new System.Windows.Forms.TreeNode("Splits");
            System.Windows.Forms.TreeNode treeNode74 = new System.Windows.Forms.TreeNode("Splits Extension");
            System.Windows.Forms.TreeNode treeNode75 = new System.Windows.Forms.TreeNode("Floating Green");
            System.Windows.Forms.TreeNode treeNode76 = new System.Windows.Forms.TreeNode("Perm Min Green");
            System.Windows.Forms.TreeNode treeNode77 = new System.Windows.Forms.TreeNode("Min Green");
            System.Windows.Forms.TreeNode treeNode78 = new System.Windows.Forms.TreeNode("Alternate Max");
            System.Windows.Forms.TreeNode treeNode79 = new System.Windows.Forms.TreeNode("Veh Extension");
            System.Windows.Forms.TreeNode treeNode80 = new System.Windows.Forms.TreeNode("Transition Min");
            System.Windows.Forms.TreeNode treeNode81 = new System.Windows.Forms.TreeNode("Transition Max");
            System.Windows.Forms.TreeNode treeNode82 = new System.Windows.Forms.TreeNode("Force Off");
            System.Windows.Forms.TreeNode treeNode83 = new System.Windows.Forms.TreeNode("Permissive Start");
            System.Windows.Forms.TreeNode treeNode84 = new System.Windows.Forms.TreeNode("Permissive End");
            System.Windows.Forms.TreeNode treeNode85 = new System.Windows.Forms.TreeNode("Max 2");
            System.Windows.Forms.TreeNode treeNode86 = new System.Windows.Forms.TreeNode("Max 3");
            System.Windows.Forms.TreeNode treeNode87 = new System.Windows.Forms.TreeNode("Floating Force Off");
            System.Windows.Forms.TreeNode treeNode88 = new System.Windows.Forms.TreeNode("Coordinated");
            System.Windows.Forms.TreeNode treeNode89 = new System.Windows.Forms.TreeNode("Walk Rest");
            System.Windows.Forms.TreeNode treeNode90 = new System.Windows.Forms.TreeNode("Ped Recall");
            System.Windows.Forms.TreeNode treeNode91 = new System.Windows.Forms.TreeNode("Min Recall");
            System.Windows.Forms.TreeNode treeNode92 = new System.Windows.Forms.TreeNode("Max Recall");
            System.Windows.Forms.TreeNode treeNode93 = new System.Windows.Forms.TreeNode("NSE Max Recall");
            System.Windows.Forms.TreeNode treeNode94 = new System.Windows.Forms.TreeNode("Veh Omit");
            System.Windows.Forms.TreeNode treeNode95 = new System.Windows.Forms.TreeNode("Ped Omit");
            System.Windows.Forms.TreeNode treeNode96 = new System.Windows.Forms.TreeNode("Max Inhibit");
            System.Windows.Forms.TreeNode treeNode97 = new System.Windows.Forms.TreeNode("Lead");
            System.Windows.Forms.TreeNode treeNode98 = new System.Windows.Forms.TreeNode("CNA");
            System.Windows.Forms.TreeNode treeNode99 = new System.Windows.Forms.TreeNode("Veh=Ped Permissive");
            System.Windows.Forms.TreeNode treeNode100 = new System.Windows.Forms.TreeNode("WF Delay");
            System.Windows.Forms.TreeNode treeNode101 = new System.Windows.Forms.TreeNode("WF Num Stops");
            System.Windows.Forms.TreeNode treeNode102 = new System.Windows.Forms.TreeNode("WF Queue Length");
            System.Windows.Forms.TreeNode treeNode103 = new System.Windows.Forms.TreeNode("Pattern 2", new System.Windows.Forms.TreeNode[] {
            treeNode73,
            treeNode74,
            treeNode75,
            treeNode76,
            treeNode77,
            treeNode78,
            treeNode79,
            treeNode80,
            treeNode81,
            treeNode82,
            treeNode83,
            treeNode84,
            treeNode85,
            treeNode86,
            treeNode87,
            treeNode88,
            treeNode89,
            treeNode90,
            treeNode91,
            treeNode92,
            treeNode93,
            treeNode94,
            treeNode95,
            treeNode96,
            treeNode97,
            treeNode98,
            treeNode99,
            treeNode100,
            treeNode101,
            treeNode102});
            System.Windows.Forms.TreeNode treeNode104 = new System.Windows.Forms.TreeNode("Splits");
            System.Windows.Forms.TreeNode treeNode105 = new System.Windows.Forms.TreeNode("Splits Extension");
            System.Windows.Forms.TreeNode treeNode106 = new System.Windows.Forms.TreeNode("Floating Green");
            System.Windows.Forms.TreeNode treeNode107 = new System.Windows.Forms.TreeNode("Perm Min Green");
            System.Windows.Forms.TreeNode treeNode108 = new System.Windows.Forms.TreeNode("Min Green");
            System.Windows.Forms.TreeNode treeNode109 = new System.Windows.Forms.TreeNode("Alternate Max");
            System.Windows.Forms.TreeNode treeNode110 = new System.Windows.Forms.TreeNode("Veh Extension");
            System.Windows.Forms.TreeNode treeNode111 = new System.Windows.Forms.TreeNode("Transition Min");
            System.Windows.Forms.TreeNode treeNode112 = new System.Windows.Forms.TreeNode("Transition Max");
            System.Windows.Forms.TreeNode treeNode113 = new System.Windows.Forms.TreeNode("Force Off");
            System.Windows.Forms.TreeNode treeNode114 = new System.Windows.Forms.TreeNode("Permissive Start");
            System.Windows.Forms.TreeNode treeNode115 = new System.Windows.Forms.TreeNode("Permissive End");
            System.Windows.Forms.TreeNode treeNode116 = new System.Windows.Forms.TreeNode("Max 2");
            System.Windows.Forms.TreeNode treeNode117 = new System.Windows.Forms.TreeNode("Max 3");
            System.Windows.Forms.TreeNode treeNode118 = new System.Windows.Forms.TreeNode("Floating Force Off");
            System.Windows.Forms.TreeNode treeNode119 = new System.Windows.Forms.TreeNode("Coordinated");
            System.Windows.Forms.TreeNode treeNode120 = new System.Windows.Forms.TreeNode("Walk Rest");
            System.Windows.Forms.TreeNode treeNode121 = new System.Windows.Forms.TreeNode("Ped Recall");
            System.Windows.Forms.TreeNode treeNode122 = new System.Windows.Forms.TreeNode("Min Recall");
            System.Windows.Forms.TreeNode treeNode123 = new System.Windows.Forms.TreeNode("Max Recall");
            System.Windows.Forms.TreeNode treeNode124 = new System.Windows.Forms.TreeNode("NSE Max Recall");
            System.Windows.Forms.TreeNode treeNode125 = new System.Windows.Forms.TreeNode("Veh Omit");
            System.Windows.Forms.TreeNode treeNode126 = new System.Windows.Forms.TreeNode("Ped Omit");
            System.Windows.Forms.TreeNode treeNode127 = new System.Windows.Forms.TreeNode("Max Inhibit");
            System.Windows.Forms.TreeNode treeNode128 = new System.Windows.Forms.TreeNode("Lead");
            System.Windows.Forms.TreeNode treeNode129 = new System.Windows.Forms.TreeNode("CNA");
            System.Windows.Forms.TreeNode treeNode130 = new System.Windows.Forms.TreeNode("Veh=Ped Permissive");
            System.Windows.Forms.TreeNode treeNode131 = new System.Windows.Forms.TreeNode("WF Delay");
            System.Windows.Forms.TreeNode treeNode132 = new System.Windows.Forms.TreeNode("WF Num Stops");
            System.Windows.Forms.TreeNode treeNode133 = new System.Windows.Forms.TreeNode("WF Queue Length");
            System.Windows.Forms.TreeNode treeNode134 = new System.Windows.Forms.TreeNode("Pattern 3", new System.Windows.Forms.TreeNode[] {
            treeNode104,
            treeNode105,
            treeNode106,
            treeNode107,
            treeNode108,
            treeNode109,
            treeNode110,
            treeNode111,
            treeNode112,
            treeNode113,
            treeNode114,
            treeNode115,
            treeNode116,
            treeNode117,
            treeNode118,
            treeNode119,
            treeNode120,
            treeNode121,
            treeNode122,
            treeNode123,
            treeNode124,
            treeNode125,
            treeNode126,
            treeNode127,
            treeNode128,
            treeNode129,
            treeNode130,
            treeNode131,
            treeNode132,
            treeNode133});
            System.Windows.Forms.TreeNode treeNode135 = new System.Windows.Forms.TreeNode("Splits");
            System.Windows.Forms.TreeNode treeNode136 = new System.Windows.Forms.TreeNode("Splits Extension");
            System.Windows.Forms.TreeNode treeNode137 = new System.Windows.Forms.TreeNode("Floating Green");
            System.Windows.Forms.TreeNode treeNode138 = new System.Windows.Forms.TreeNode("Perm Min Green");
            System.Windows.Forms.TreeNode treeNode139 = new System.Windows.Forms.TreeNode("Min Green");
            System.Windows.Forms.TreeNode treeNode140 = new System.Windows.Forms.TreeNode("Alternate Max");
            System.Windows.Forms.TreeNode treeNode141 = new System.Windows.Forms.TreeNode("Veh Extension");
            System.Windows.Forms.TreeNode treeNode142 = new System.Windows.Forms.TreeNode("Transition Min");
            System.Windows.Forms.TreeNode treeNode143 = new System.Windows.Forms.TreeNode("Transition Max");
            System.Windows.Forms.TreeNode treeNode144 = new System.Windows.Forms.TreeNode("Force Off");
            System.Windows.Forms.TreeNode treeNode145 = new System.Windows.Forms.TreeNode("Permissive Start");
            System.Windows.Forms.TreeNode treeNode146 = new System.Windows.Forms.TreeNode("Permissive End");
            System.Windows.Forms.TreeNode treeNode147 = new System.Windows.Forms.TreeNode("Max 2");
            System.Windows.Forms.TreeNode treeNode148 = new System.Windows.Forms.TreeNode("Max 3");
            System.Windows.Forms.TreeNode treeNode149 = new System.Windows.Forms.TreeNode("Floating Force Off");
            System.Windows.Forms.TreeNode treeNode150 = new System.Windows.Forms.TreeNode("Coordinated");
            System.Windows.Forms.TreeNode treeNode151 = new System.Windows.Forms.TreeNode("Walk Rest");
            System.Windows.Forms.TreeNode treeNode152 = new System.Windows.Forms.TreeNode("Ped Recall");
            System.Windows.Forms.TreeNode treeNode153 = new System.Windows.Forms.TreeNode("Min Recall");
            System.Windows.Forms.TreeNode treeNode154 = new System.Windows.Forms.TreeNode("Max Recall");
            System.Windows.Forms.TreeNode treeNode155 = new System.Windows.Forms.TreeNode("NSE Max Recall");
            System.Windows.Forms.TreeNode treeNode156 = new System.Windows.Forms.TreeNode("Veh Omit");
            System.Windows.Forms.TreeNode treeNode157 = new System.Windows.Forms.TreeNode("Ped Omit");
            System.Windows.Forms.TreeNode treeNode158 = new System.Windows.Forms.TreeNode("Max Inhibit");
            System.Windows.Forms.TreeNode treeNode159 = new System.Windows.Forms.TreeNode("Lead");
            System.Windows.Forms.TreeNode treeNode160 = new System.Windows.Forms.TreeNode("CNA");
            System.Windows.Forms.TreeNode treeNode161 = new System.Windows.Forms.TreeNode("Veh=Ped Permissive");
            System.Windows.Forms.TreeNode treeNode162 = new System.Windows.Forms.TreeNode("WF Delay");
            System.Windows.Forms.TreeNode treeNode163 = new System.Windows.Forms.TreeNode("WF Num Stops");
            System.Windows.Forms.TreeNode treeNode164 = new System.Windows.Forms.TreeNode("WF Queue Length");
            System.Windows.Forms.TreeNode treeNode165 = new System.Windows.Forms.TreeNode("Pattern 4", new System.Windows.Forms.TreeNode[] {
            treeNode135,
            treeNode136,
            treeNode137,
            treeNode138,
            treeNode139,
            treeNode140,
            treeNode141,
            treeNode142,
            treeNode143,
            treeNode144,
            treeNode145,
            treeNode146,
            treeNode147,
            treeNode148,
            treeNode149,
            treeNode150,
            treeNode151,
            treeNode152,
            treeNode153,
            treeNode154,
            treeNode155,
            treeNode156,
            treeNode157,
            treeNode158,
            treeNode159,
            treeNode160,
            treeNode161,
            treeNode162,
            treeNode163,
            treeNode164});
            System.Windows.Forms.TreeNode treeNode166 = new System.Windows.Forms.TreeNode("Splits");
            System.Windows.Forms.TreeNode treeNode167 = new System.Windows.Forms.TreeNode("Splits Extension");
            System.Windows.Forms.TreeNode treeNode168 = new System.Windows.Forms.TreeNode("Floating Green");
            System.Windows.Forms.TreeNode treeNode169 = new System.Windows.Forms.TreeNode("Perm Min Green");
            System.Windows.Forms.TreeNode treeNode170 = new System.Windows.Forms.TreeNode("Min Green");
            System.Windows.Forms.TreeNode treeNode171 = new System.Windows.Forms.TreeNode("Alternate Max");
            System.Windows.Forms.TreeNode treeNode172 = new System.Windows.Forms.TreeNode("Veh Extension");
            System.Windows.Forms.TreeNode treeNode173 = new System.Windows.Forms.TreeNode("Transition Min");
            System.Windows.Forms.TreeNode treeNode174 = new System.Windows.Forms.TreeNode("Transition Max");
            System.Windows.Forms.TreeNode treeNode175 = new System.Windows.Forms.TreeNode("Force Off");
            System.Windows.Forms.TreeNode treeNode176 = new System.Windows.Forms.TreeNode("Permissive Start");
            System.Windows.Forms.TreeNode treeNode177 = new System.Windows.Forms.TreeNode("Permissive End");
            System.Windows.Forms.TreeNode treeNode178 = new System.Windows.Forms.TreeNode("Max 2");
            System.Windows.Forms.TreeNode treeNode179 = new System.Windows.Forms.TreeNode("Max 3");
            System.Windows.Forms.TreeNode treeNode180 = new System.Windows.Forms.TreeNode("Floating Force Off");
            System.Windows.Forms.TreeNode treeNode181 = new System.Windows.Forms.TreeNode("Coordinated");
            System.Windows.Forms.TreeNode treeNode182 = new System.Windows.Forms.TreeNode("Walk Rest");
            System.Windows.Forms.TreeNode treeNode183 = new System.Windows.Forms.TreeNode("Ped Recall");
            System.Windows.Forms.TreeNode treeNode184 = new System.Windows.Forms.TreeNode("Min Recall");
            System.Windows.Forms.TreeNode treeNode185 = new System.Windows.Forms.TreeNode("Max Recall");
            System.Windows.Forms.TreeNode treeNode186 = new System.Windows.Forms.TreeNode("NSE Max Recall");
            System.Windows.Forms.TreeNode treeNode187 = new System.Windows.Forms.TreeNode("Veh Omit");
            System.Windows.Forms.TreeNode treeNode188 = new System.Windows.Forms.TreeNode("Ped Omit");
            System.Windows.Forms.TreeNode treeNode189 = new System.Windows.Forms.TreeNode("Max Inhibit");
            System.Windows.Forms.TreeNode treeNode190 = new System.Windows.Forms.TreeNode("Lead");
            System.Windows.Forms.TreeNode treeNode191 = new System.Windows.Forms.TreeNode("CNA");
            System.Windows.Forms.TreeNode treeNode192 = new System.Windows.Forms.TreeNode("Veh=Ped Permissive");
            System.Windows.Forms.TreeNode treeNode193 = new System.Windows.Forms.TreeNode("WF Delay");
            System.Windows.Forms.TreeNode treeNode194 = new System.Windows.Forms.TreeNode("WF Num Stops");
            System.Windows.Forms.TreeNode treeNode195 = new System.Windows.Forms.TreeNode("WF Queue Length");
            System.Windows.Forms.TreeNode treeNode196 = new System.Windows.Forms.TreeNode("Pattern 5", new System.Windows.Forms.TreeNode[] {
            treeNode166,
            treeNode167,
            treeNode168,
            treeNode169,
            treeNode170,
            treeNode171,
            treeNode172,
            treeNode173,
            treeNode174,
            treeNode175,
            treeNode176,
            treeNode177,
            treeNode178,
            treeNode179,
            treeNode180,
            treeNode181,
            treeNode182,
            treeNode183,
            treeNode184,
            treeNode185,
            treeNode186,
            treeNode187,
            treeNode188,
            treeNode189,
            treeNode190,
            treeNode191,
            treeNode192,
            treeNode193,
            treeNode194,
            treeNode195});
            System.Windows.Forms.TreeNode treeNode197 = new System.Windows.Forms.TreeNode("Splits");
            System.Windows.Forms.TreeNode treeNode198 = new System.Windows.Forms.TreeNode("Splits Extension");
            System.Windows.Forms.TreeNode treeNode199 = new System.Windows.Forms.TreeNode("Floating Green");
            System.Windows.Forms.TreeNode treeNode200 = new System.Windows.Forms.TreeNode("Perm Min Green");
            System.Windows.Forms.TreeNode treeNode201 = new System.Windows.Forms.TreeNode("Min Green");
            System.Windows.Forms.TreeNode treeNode202 = new System.Windows.Forms.TreeNode("Alternate Max");
            System.Windows.Forms.TreeNode treeNode203 = new System.Windows.Forms.TreeNode("Veh Extension");
            System.Windows.Forms.TreeNode treeNode204 = new System.Windows.Forms.TreeNode("Transition Min");
            System.Windows.Forms.TreeNode treeNode205 = new System.Windows.Forms.TreeNode("Transition Max");
            System.Windows.Forms.TreeNode treeNode206 = new System.Windows.Forms.TreeNode("Force Off");
            System.Windows.Forms.TreeNode treeNode207 = new System.Windows.Forms.TreeNode("Permissive Start");
            System.Windows.Forms.TreeNode treeNode208 = new System.Windows.Forms.TreeNode("Permissive End");
            System.Windows.Forms.TreeNode treeNode209 = new System.Windows.Forms.TreeNode("Max 2");
            System.Windows.Forms.TreeNode treeNode210 = new System.Windows.Forms.TreeNode("Max 3");
            System.Windows.Forms.TreeNode treeNode211 = new System.Windows.Forms.TreeNode("Floating Force Off");
            System.Windows.Forms.TreeNode treeNode212 = new System.Windows.Forms.TreeNode("Coordinated");
            System.Windows.Forms.TreeNode treeNode213 = new System.Windows.Forms.TreeNode("Walk Rest");
            System.Windows.Forms.TreeNode treeNode214 = new System.Windows.Forms.TreeNode("Ped Recall");
            System.Windows.Forms.TreeNode treeNode215 = new System.Windows.Forms.TreeNode("Min Recall");
            System.Windows.Forms.TreeNode treeNode216 = new System.Windows.Forms.TreeNode("Max Recall");
            System.Windows.Forms.TreeNode treeNode217 = new System.Windows.Forms.TreeNode("NSE Max Recall");
            System.Windows.Forms.TreeNode treeNode218 = new System.Windows.Forms.TreeNode("Veh Omit");
            System.Windows.Forms.TreeNode treeNode219 = new System.Windows.Forms.TreeNode("Ped Omit");
            System.Windows.Forms.TreeNode treeNode220 = new System.Windows.Forms.TreeNode("Max Inhibit");
            System.Windows.Forms.TreeNode treeNode221 = new System.Windows.Forms.TreeNode("Lead");
            System.Windows.Forms.TreeNode treeNode222 = new System.Windows.Forms.TreeNode("CNA");
            System.Windows.Forms.TreeNode treeNode223 = new System.Windows.Forms.TreeNode("Veh=Ped Permissive");
            System.Windows.Forms.TreeNode treeNode224 = new System.Windows.Forms.TreeNode("WF Delay");
            System.Windows.Forms.TreeNode treeNode225 = new System.Windows.Forms.TreeNode("WF Num Stops");
            System.Windows.Forms.TreeNode treeNode226 = new System.Windows.Forms.TreeNode("WF Queue Length");
            System.Windows.Forms.TreeNode treeNode227 = new System.Windows.Forms.TreeNode("Pattern 6", new System.Windows.Forms.TreeNode[] {
            treeNode197,
            treeNode198,
            treeNode199,
            treeNode200,
            treeNode201,
            treeNode202,
            treeNode203,
            treeNode204,
            treeNode205,
            treeNode206,
            treeNode207,
            treeNode208,
            treeNode209,
            treeNode210,
            treeNode211,
            treeNode212,
            treeNode213,
            treeNode214,
            treeNode215,
            treeNode216,
            treeNode217,
            treeNode218,
            treeNode219,
            treeNode220,
            treeNode221,
            treeNode222,
            treeNode223,
            treeNode224,
            treeNode225,
            treeNode226});
            System.Windows.Forms.TreeNode treeNode228 = new System.Windows.Forms.TreeNode("Splits");
            System.Windows.Forms.TreeNode treeNode229 = new System.Windows.Forms.TreeNode("Splits Extension");
            System.Windows.Forms.TreeNode treeNode230 = new System.Windows.Forms.TreeNode("Floating Green");
            System.Windows.Forms.TreeNode treeNode231 = new System.Windows.Forms.TreeNode("Perm Min Green");
            System.Windows.Forms.TreeNode treeNode232 = new System.Windows.Forms.TreeNode("Min Green");
            System.Windows.Forms.TreeNode treeNode233 = new System.Windows.Forms.TreeNode("Alternate Max");
            System.Windows.Forms.TreeNode treeNode234 = new System.Windows.Forms.TreeNode("Veh Extension");
            System.Windows.Forms.TreeNode treeNode235 = new System.Windows.Forms.TreeNode("Transition Min");
            System.Windows.Forms.TreeNode treeNode236 = new System.Windows.Forms.TreeNode("Transition Max");
            System.Windows.Forms.TreeNode treeNode237 = new System.Windows.Forms.TreeNode("Force Off");
            System.Windows.Forms.TreeNode treeNode238 = new System.Windows.Forms.TreeNode("Permissive Start");
            System.Windows.Forms.TreeNode treeNode239 = new System.Windows.Forms.TreeNode("Permissive End");
            System.Windows.Forms.TreeNode treeNode240 = new System.Windows.Forms.TreeNode("Max 2");
            System.Windows.Forms.TreeNode treeNode241 = new System.Windows.Forms.TreeNode("Max 3");
            System.Windows.Forms.TreeNode treeNode242 = new System.Windows.Forms.TreeNode("Floating Force Off");
            System.Windows.Forms.TreeNode treeNode243 = new System.Windows.Forms.TreeNode("Coordinated");
            System.Windows.Forms.TreeNode treeNode244 = new System.Windows.Forms.TreeNode("Walk Rest");
            System.Windows.Forms.TreeNode treeNode245 = new System.Windows.Forms.TreeNode("Ped Recall");
            System.Windows.Forms.TreeNode treeNode246 = new System.Windows.Forms.TreeNode("Min Recall");
            System.Windows.Forms.TreeNode treeNode247 = new System.Windows.Forms.TreeNode("Max Recall");
            System.Windows.Forms.TreeNode treeNode248 = new System.Windows.Forms.TreeNode("NSE Max Recall");
            System.Windows.Forms.TreeNode treeNode249 = new System.Windows.Forms.TreeNode("Veh Omit");
            System.Windows.Forms.TreeNode treeNode250 = new System.Windows.Forms.TreeNode("Ped Omit");
            System.Windows.Forms.TreeNode treeNode251 = new System.Windows.Forms.TreeNode("Max Inhibit");
            System.Windows.Forms.TreeNode treeNode252 = new System.Windows.Forms.TreeNode("Lead");
            System.Windows.Forms.TreeNode treeNode253 = new System.Windows.Forms.TreeNode("CNA");
            System.Windows.Forms.TreeNode treeNode254 = new System.Windows.Forms.TreeNode("Veh=Ped Permissive");
            System.Windows.Forms.TreeNode treeNode255 = new System.Windows.Forms.TreeNode("WF Delay");
            System.Windows.Forms.TreeNode treeNode256 = new System.Windows.Forms.TreeNode("WF Num Stops");
            System.Windows.Forms.TreeNode treeNode257 = new System.Windows.Forms.TreeNode("WF Queue Length");
            System.Windows.Forms.TreeNode treeNode258 = new System.Windows.Forms.TreeNode("Pattern 7", new System.Windows.Forms.TreeNode[] {
            treeNode228,
            treeNode229,
            treeNode230,
            treeNode231,
            treeNode232,
            treeNode233,
            treeNode234,
            treeNode235,
            treeNode236,
            treeNode237,
            treeNode238,
            treeNode239,
            treeNode240,
            treeNode241,
            treeNode242,
            treeNode243,
            treeNode244,
            treeNode245,
            treeNode246,
            treeNode247,
            treeNode248,
            treeNode249,
            treeNode250,
            treeNode251,
            treeNode252,
            treeNode253,
            treeNode254,
            treeNode255,
            treeNode256,
            treeNode257});
            System.Windows.Forms.TreeNode treeNode259 = new System.Windows.Forms.TreeNode("Splits");
            System.Windows.Forms.TreeNode treeNode260 = new System.Windows.Forms.TreeNode("Splits Extension");
            System.Windows.Forms.TreeNode treeNode261 = new System.Windows.Forms.TreeNode("Floating Green");
            System.Windows.Forms.TreeNode treeNode262 = new System.Windows.Forms.TreeNode("Perm Min Green");
            System.Windows.Forms.TreeNode treeNode263 = new System.Windows.Forms.TreeNode("Min Green");
            System.Windows.Forms.TreeNode treeNode264 = new System.Windows.Forms.TreeNode("Alternate Max");
            System.Windows.Forms.TreeNode treeNode265 = new System.Windows.Forms.TreeNode("Veh Extension");
            System.Windows.Forms.TreeNode treeNode266 = new System.Windows.Forms.TreeNode("Transition Min");
            System.Windows.Forms.TreeNode treeNode267 = new System.Windows.Forms.TreeNode("Transition Max");
            System.Windows.Forms.TreeNode treeNode268 = new System.Windows.Forms.TreeNode("Force Off");
            System.Windows.Forms.TreeNode treeNode269 = new System.Windows.Forms.TreeNode("Permissive Start");
            System.Windows.Forms.TreeNode treeNode270 = new System.Windows.Forms.TreeNode("Permissive End");
            System.Windows.Forms.TreeNode treeNode271 = new System.Windows.Forms.TreeNode("Max 2");
            System.Windows.Forms.TreeNode treeNode272 = new System.Windows.Forms.TreeNode("Max 3");
            System.Windows.Forms.TreeNode treeNode273 = new System.Windows.Forms.TreeNode("Floating Force Off");
            System.Windows.Forms.TreeNode treeNode274 = new System.Windows.Forms.TreeNode("Coordinated");
            System.Windows.Forms.TreeNode treeNode275 = new System.Windows.Forms.TreeNode("Walk Rest");
            System.Windows.Forms.TreeNode treeNode276 = new System.Windows.Forms.TreeNode("Ped Recall");
            System.Windows.Forms.TreeNode treeNode277 = new System.Windows.Forms.TreeNode("Min Recall");
            System.Windows.Forms.TreeNode treeNode278 = new System.Windows.Forms.TreeNode("Max Recall");
            System.Windows.Forms.TreeNode treeNode279 = new System.Windows.Forms.TreeNode("NSE Max Recall");
            System.Windows.Forms.TreeNode treeNode280 = new System.Windows.Forms.TreeNode("Veh Omit");
            System.Windows.Forms.TreeNode treeNode281 = new System.Windows.Forms.TreeNode("Ped Omit");
            System.Windows.Forms.TreeNode treeNode282 = new System.Windows.Forms.TreeNode("Max Inhibit");
            System.Windows.Forms.TreeNode treeNode283 = new System.Windows.Forms.TreeNode("CNA");
            System.Windows.Forms.TreeNode treeNode284 = new System.Windows.Forms.TreeNode("Veh=Ped Permissive");
            System.Windows.Forms.TreeNode treeNode285 = new System.Windows.Forms.TreeNode("WF Delay");
            System.Windows.Forms.TreeNode treeNode286 = new System.Windows.Forms.TreeNode("WF Num Stops");
            System.Windows.Forms.TreeNode treeNode287 = new System.Windows.Forms.TreeNode("WF Queue Length");
            System.Windows.Forms.TreeNode treeNode288 = new System.Windows.Forms.TreeNode("Pattern 8", new System.Windows.Forms.TreeNode[] {
            treeNode259,
            treeNode260,
            treeNode261,
            treeNode262,
            treeNode263,
            treeNode264,
            treeNode265,
            treeNode266,
            treeNode267,
            treeNode268,
            treeNode269,
            treeNode270,
            treeNode271,
            treeNode272,
            treeNode273,
            treeNode274,
            treeNode275,
            treeNode276,
            treeNode277,
            treeNode278,
            treeNode279,
            treeNode280,
            treeNode281,
            treeNode282,
            treeNode283,
            treeNode284,
            treeNode285,
            treeNode286,
            treeNode287});
            System.Windows.Forms.TreeNode treeNode289 = new System.Windows.Forms.TreeNode("Patterns / Coordination", new System.Windows.Forms.TreeNode[] {
            treeNode72,
            treeNode103,
            treeNode134,
            treeNode165,
            treeNode196,
            treeNode227,
            treeNode258,
            treeNode288});
            System.Windows.Forms.TreeNode treeNode290 = new System.Windows.Forms.TreeNode("Pattern Schedule");
            System.Windows.Forms.TreeNode treeNode291 = new System.Windows.Forms.TreeNode("Sequence");
            System.Windows.Forms.TreeNode treeNode292 = new System.Windows.Forms.TreeNode("Conflict SGs");
            System.Windows.Forms.TreeNode treeNode293 = new System.Windows.Forms.TreeNode("Overlap SG");
            System.Windows.Forms.TreeNode treeNode294 = new System.Windows.Forms.TreeNode("Delay Green");
            System.Windows.Forms.TreeNode treeNode295 = new System.Windows.Forms.TreeNode("Trail Green");
            System.Windows.Forms.TreeNode treeNode296 = new System.Windows.Forms.TreeNode("Yellow Clearance");
            System.Windows.Forms.TreeNode treeNode297 = new System.Windows.Forms.TreeNode("Red Clearance");
            System.Windows.Forms.TreeNode treeNode298 = new System.Windows.Forms.TreeNode("Parent");
            System.Windows.Forms.TreeNode treeNode299 = new System.Windows.Forms.TreeNode("Negative Green");
            System.Windows.Forms.TreeNode treeNode300 = new System.Windows.Forms.TreeNode("Delay Enable");
            System.Windows.Forms.TreeNode treeNode301 = new System.Windows.Forms.TreeNode("Trail Enable");
            System.Windows.Forms.TreeNode treeNode302 = new System.Windows.Forms.TreeNode("Negative Vehicle");
            System.Windows.Forms.TreeNode treeNode303 = new System.Windows.Forms.TreeNode("Negative Overlap");
            System.Windows.Forms.TreeNode treeNode304 = new System.Windows.Forms.TreeNode("Overlaps", new System.Windows.Forms.TreeNode[] {
            treeNode293,
            treeNode294,
            treeNode295,
            treeNode296,
            treeNode297,
            treeNode298,
            treeNode299,
            treeNode300,
            treeNode301,
            treeNode302,
            treeNode303});
            System.Windows.Forms.TreeNode treeNode305 = new System.Windows.Forms.TreeNode("Base Timing", new System.Windows.Forms.TreeNode[] {
            treeNode41,
            treeNode289,
            treeNode290,
            treeNode291,
            treeNode292,
            treeNode304});
            System.Windows.Forms.TreeNode treeNode306 = new System.Windows.Forms.TreeNode("Detector Number");
            System.Windows.Forms.TreeNode treeNode307 = new System.Windows.Forms.TreeNode("Delay");
            System.Windows.Forms.TreeNode treeNode308 = new System.Windows.Forms.TreeNode("Extend");
            System.Windows.Forms.TreeNode treeNode309 = new System.Windows.Forms.TreeNode("Carry Over");
            System.Windows.Forms.TreeNode treeNode310 = new System.Windows.Forms.TreeNode("Queue Liimit");
            System.Windows.Forms.TreeNode treeNode311 = new System.Windows.Forms.TreeNode("Detector Mode");
            System.Windows.Forms.TreeNode treeNode312 = new System.Windows.Forms.TreeNode("Added Initial Mode");
            System.Windows.Forms.TreeNode treeNode313 = new System.Windows.Forms.TreeNode("Call");
            System.Windows.Forms.TreeNode treeNode314 = new System.Windows.Forms.TreeNode("Yellow Lock");
            System.Windows.Forms.TreeNode treeNode315 = new System.Windows.Forms.TreeNode("Red Lock");
            System.Windows.Forms.TreeNode treeNode316 = new System.Windows.Forms.TreeNode("Extend SGs");
            System.Windows.Forms.TreeNode treeNode317 = new System.Windows.Forms.TreeNode("XSwitch SGs");
            System.Windows.Forms.TreeNode treeNode318 = new System.Windows.Forms.TreeNode("CallID");
            System.Windows.Forms.TreeNode treeNode319 = new System.Windows.Forms.TreeNode("Subtracted CallID");
            System.Windows.Forms.TreeNode treeNode320 = new System.Windows.Forms.TreeNode("Vehicle", new System.Windows.Forms.TreeNode[] {
            treeNode306,
            treeNode307,
            treeNode308,
            treeNode309,
            treeNode310,
            treeNode311,
            treeNode312,
            treeNode313,
            treeNode314,
            treeNode315,
            treeNode316,
            treeNode317,
            treeNode318,
            treeNode319});
            System.Windows.Forms.TreeNode treeNode321 = new System.Windows.Forms.TreeNode("Detector Number");
            System.Windows.Forms.TreeNode treeNode322 = new System.Windows.Forms.TreeNode("Call Peds");
            System.Windows.Forms.TreeNode treeNode323 = new System.Windows.Forms.TreeNode("Pedestrian", new System.Windows.Forms.TreeNode[] {
            treeNode321,
            treeNode322});
            System.Windows.Forms.TreeNode treeNode324 = new System.Windows.Forms.TreeNode("Veh. Detector Number");
            System.Windows.Forms.TreeNode treeNode325 = new System.Windows.Forms.TreeNode("Delay On");
            System.Windows.Forms.TreeNode treeNode326 = new System.Windows.Forms.TreeNode("Delay Off");
            System.Windows.Forms.TreeNode treeNode327 = new System.Windows.Forms.TreeNode("Control");
            System.Windows.Forms.TreeNode treeNode328 = new System.Windows.Forms.TreeNode("Action");
            System.Windows.Forms.TreeNode treeNode329 = new System.Windows.Forms.TreeNode("Action Index");
            System.Windows.Forms.TreeNode treeNode330 = new System.Windows.Forms.TreeNode("Queue", new System.Windows.Forms.TreeNode[] {
            treeNode324,
            treeNode325,
            treeNode326,
            treeNode327,
            treeNode328,
            treeNode329});
            System.Windows.Forms.TreeNode treeNode331 = new System.Windows.Forms.TreeNode("Detectors", new System.Windows.Forms.TreeNode[] {
            treeNode320,
            treeNode323,
            treeNode330});
            System.Windows.Forms.TreeNode treeNode332 = new System.Windows.Forms.TreeNode("Channel Number");
            System.Windows.Forms.TreeNode treeNode333 = new System.Windows.Forms.TreeNode("Connect To");
            System.Windows.Forms.TreeNode treeNode334 = new System.Windows.Forms.TreeNode("In / Out");
            System.Windows.Forms.TreeNode treeNode335 = new System.Windows.Forms.TreeNode("Index");
            System.Windows.Forms.TreeNode treeNode336 = new System.Windows.Forms.TreeNode("SC Communication", new System.Windows.Forms.TreeNode[] {
            treeNode332,
            treeNode333,
            treeNode334,
            treeNode335});
            System.Windows.Forms.TreeNode treeNode337 = new System.Windows.Forms.TreeNode("Preempt");
            System.Windows.Forms.TreeNode treeNode338 = new System.Windows.Forms.TreeNode("Track Clearance");
            System.Windows.Forms.TreeNode treeNode339 = new System.Windows.Forms.TreeNode("Dwell / Exit");
            System.Windows.Forms.TreeNode treeNode340 = new System.Windows.Forms.TreeNode("Preempt Inputs");
            System.Windows.Forms.TreeNode treeNode341 = new System.Windows.Forms.TreeNode("Preempts", new System.Windows.Forms.TreeNode[] {
            treeNode337,
            treeNode338,
            treeNode339,
            treeNode340});
            System.Windows.Forms.TreeNode treeNode342 = new System.Windows.Forms.TreeNode("Local Detector Slack");
            System.Windows.Forms.TreeNode treeNode343 = new System.Windows.Forms.TreeNode("Local Detector Threshold");
            System.Windows.Forms.TreeNode treeNode344 = new System.Windows.Forms.TreeNode("Free Alt. Sequence");
            System.Windows.Forms.TreeNode treeNode345 = new System.Windows.Forms.TreeNode("Coord. Alternative Sequence");
            System.Windows.Forms.TreeNode treeNode346 = new System.Windows.Forms.TreeNode("Transit Globals", new System.Windows.Forms.TreeNode[] {
            treeNode342,
            treeNode343,
            treeNode344,
            treeNode345});
            System.Windows.Forms.TreeNode treeNode347 = new System.Windows.Forms.TreeNode("Use As Vissim SG");
            System.Windows.Forms.TreeNode treeNode348 = new System.Windows.Forms.TreeNode("Parent");
            System.Windows.Forms.TreeNode treeNode349 = new System.Windows.Forms.TreeNode("No Call SGs");
            System.Windows.Forms.TreeNode treeNode350 = new System.Windows.Forms.TreeNode("Priority SGs");
            System.Windows.Forms.TreeNode treeNode351 = new System.Windows.Forms.TreeNode("Min Green");
            System.Windows.Forms.TreeNode treeNode352 = new System.Windows.Forms.TreeNode("Yellow");
            System.Windows.Forms.TreeNode treeNode353 = new System.Windows.Forms.TreeNode("Red Clearance");
            System.Windows.Forms.TreeNode treeNode354 = new System.Windows.Forms.TreeNode("Adv. Call Time");
            System.Windows.Forms.TreeNode treeNode355 = new System.Windows.Forms.TreeNode("Extension");
            System.Windows.Forms.TreeNode treeNode356 = new System.Windows.Forms.TreeNode("Call Mode");
            System.Windows.Forms.TreeNode treeNode357 = new System.Windows.Forms.TreeNode("Priority");
            System.Windows.Forms.TreeNode treeNode358 = new System.Windows.Forms.TreeNode("Reservice Inh. Same");
            System.Windows.Forms.TreeNode treeNode359 = new System.Windows.Forms.TreeNode("Reservice Inh. All");
            System.Windows.Forms.TreeNode treeNode360 = new System.Windows.Forms.TreeNode("Transit SGs", new System.Windows.Forms.TreeNode[] {
            treeNode347,
            treeNode348,
            treeNode349,
            treeNode350,
            treeNode351,
            treeNode352,
            treeNode353,
            treeNode354,
            treeNode355,
            treeNode356,
            treeNode357,
            treeNode358,
            treeNode359});
            System.Windows.Forms.TreeNode treeNode361 = new System.Windows.Forms.TreeNode("Vehicle SG Omits");
            System.Windows.Forms.TreeNode treeNode362 = new System.Windows.Forms.TreeNode("Ped SG Omits");
            System.Windows.Forms.TreeNode treeNode363 = new System.Windows.Forms.TreeNode("Priority Mode");
            System.Windows.Forms.TreeNode treeNode364 = new System.Windows.Forms.TreeNode("Extend Limit");
            System.Windows.Forms.TreeNode treeNode365 = new System.Windows.Forms.TreeNode("Coordination Priority", new System.Windows.Forms.TreeNode[] {
            treeNode361,
            treeNode362,
            treeNode363,
            treeNode364});
            System.Windows.Forms.TreeNode treeNode366 = new System.Windows.Forms.TreeNode("Vehicle SG Omits");
            System.Windows.Forms.TreeNode treeNode367 = new System.Windows.Forms.TreeNode("Ped SG Omits");
            System.Windows.Forms.TreeNode treeNode368 = new System.Windows.Forms.TreeNode("Priority Mode");
            System.Windows.Forms.TreeNode treeNode369 = new System.Windows.Forms.TreeNode("Free Recovery Mode");
            System.Windows.Forms.TreeNode treeNode370 = new System.Windows.Forms.TreeNode("Extend Limit");
            System.Windows.Forms.TreeNode treeNode371 = new System.Windows.Forms.TreeNode("Free Running Priority", new System.Windows.Forms.TreeNode[] {
            treeNode366,
            treeNode367,
            treeNode368,
            treeNode369,
            treeNode370});
            System.Windows.Forms.TreeNode treeNode372 = new System.Windows.Forms.TreeNode("Call");
            System.Windows.Forms.TreeNode treeNode373 = new System.Windows.Forms.TreeNode("Call Transit SGs");
            System.Windows.Forms.TreeNode treeNode374 = new System.Windows.Forms.TreeNode("Checkout Detectors");
            System.Windows.Forms.TreeNode treeNode375 = new System.Windows.Forms.TreeNode("Delay Time");
            System.Windows.Forms.TreeNode treeNode376 = new System.Windows.Forms.TreeNode("Extend Time");
            System.Windows.Forms.TreeNode treeNode377 = new System.Windows.Forms.TreeNode("Travel Time");
            System.Windows.Forms.TreeNode treeNode378 = new System.Windows.Forms.TreeNode("Travel Time Slack");
            System.Windows.Forms.TreeNode treeNode379 = new System.Windows.Forms.TreeNode("Adjust Step");
            System.Windows.Forms.TreeNode treeNode380 = new System.Windows.Forms.TreeNode("Adjust Max");
            System.Windows.Forms.TreeNode treeNode381 = new System.Windows.Forms.TreeNode("Calling Pt. Detector");
            System.Windows.Forms.TreeNode treeNode382 = new System.Windows.Forms.TreeNode("Lateness");
            System.Windows.Forms.TreeNode treeNode383 = new System.Windows.Forms.TreeNode("Checkout Limit");
            System.Windows.Forms.TreeNode treeNode384 = new System.Windows.Forms.TreeNode("Checkout Mode");
            System.Windows.Forms.TreeNode treeNode385 = new System.Windows.Forms.TreeNode("Detector Type");
            System.Windows.Forms.TreeNode treeNode386 = new System.Windows.Forms.TreeNode("Presence");
            System.Windows.Forms.TreeNode treeNode387 = new System.Windows.Forms.TreeNode("Checkin");
            System.Windows.Forms.TreeNode treeNode388 = new System.Windows.Forms.TreeNode("Checkout");
            System.Windows.Forms.TreeNode treeNode389 = new System.Windows.Forms.TreeNode("Transit Inputs", new System.Windows.Forms.TreeNode[] {
            treeNode372,
            treeNode373,
            treeNode374,
            treeNode375,
            treeNode376,
            treeNode377,
            treeNode378,
            treeNode379,
            treeNode380,
            treeNode381,
            treeNode382,
            treeNode383,
            treeNode384,
            treeNode385,
            treeNode386,
            treeNode387,
            treeNode388});
            System.Windows.Forms.TreeNode treeNode390 = new System.Windows.Forms.TreeNode("Transit Priority", new System.Windows.Forms.TreeNode[] {
            treeNode346,
            treeNode360,
            treeNode365,
            treeNode371,
            treeNode389});
            this.buttonPanel = new System.Windows.Forms.Panel();
            this.previewButton = new System.Windows.Forms.Button();
            this.lbl_fileName = new System.Windows.Forms.Label();
            this.okButton = new System.Windows.Forms.Button();
            this.cancelButton = new System.Windows.Forms.Button();
            this.menuStrip1 = new System.Windows.Forms.MenuStrip();
            this.fileToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.newFileToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.openFileToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.importTSPParametersToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.revertToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.saveAstoolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.printSelectedToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.printToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.printPreviewToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.exitToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.viewMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.basicViewToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.viewTreeviewMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.viewMessagesMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.saveSettingsToolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
            this.loadSettingsToolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
            this.helpToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.helpToolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
            this.aboutToolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripComboBox1 = new System.Windows.Forms.ToolStripComboBox();
            this.toolStripComboBox2 = new System.Windows.Forms.ToolStripComboBox();
            this.frequencyToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripTextBox1 = new System.Windows.Forms.ToolStripTextBox();
            this.notesToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.splitContainer1 = new System.Windows.Forms.SplitContainer();
            this.propertyGrid1 = new System.Windows.Forms.PropertyGrid();
            this.button4 = new System.Windows.Forms.Button();
            this.propertyGrid2 = new System.Windows.Forms.PropertyGrid();
            this.button2 = new System.Windows.Forms.Button();
            this.treeView1 = new System.Windows.Forms.TreeView();
            this.vScrollBar = new System.Windows.Forms.VScrollBar();
            this.panel2 = new System.Windows.Forms.Panel();
            this.button3 = new System.Windows.Forms.Button();
            this.panel1 = new System.Windows.Forms.Panel();
            this.panel3 = new System.Windows.Forms.Panel();
            this.button1 = new System.Windows.Forms.Button();
            this.openFileDialog1 = new System.Windows.Forms.OpenFileDialog();
            this.saveFileDialog1 = new System.Windows.Forms.SaveFileDialog();
            this.helpProvider1 = new System.Windows.Forms.HelpProvider();
            this.contextMenuStrip1 = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.toolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem2 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem3 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem4 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem5 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem6 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem7 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem8 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem9 = new System.Windows.Forms.ToolStripMenuItem();
            this.buttonPanel.SuspendLayout();
            this.menuStrip1.SuspendLayout();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            this.contextMenuStrip1.SuspendLayout();
            this.SuspendLayout();
            // 
            // buttonPanel
            // 
            this.buttonPanel.BackColor = System.Drawing.SystemColors.Control;
            this.buttonPanel.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.buttonPanel.Controls.Add(this.previewButton);
            this.buttonPanel.Controls.Add(this.lbl_fileName);
            this.buttonPanel.Controls.Add(this.okButton);
            this.buttonPanel.Controls.Add(this.cancelButton);
            this.buttonPanel.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.buttonPanel.Location = new System.Drawing.Point(0, 577);
            this.buttonPanel.Name = "buttonPanel";
            this.buttonPanel.Size = new System.Drawing.Size(967, 39);
            this.buttonPanel.TabIndex = 0;
            // 
            // previewButton
            // 
            this.previewButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.previewButton.Location = new System.Drawing.Point(801, 5);
            this.previewButton.Name = "previewButton";
            this.previewButton.Size = new System.Drawing.Size(75, 23);
            this.previewButton.TabIndex = 3;
            this.previewButton.Text = "Preview";
            this.previewButton.UseVisualStyleBackColor = true;
            this.previewButton.Click += new System.EventHandler(this.previewButton_Click);
            // 
            // lbl_fileName
            // 
            this.lbl_fileName.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.lbl_fileName.AutoSize = true;
            this.lbl_fileName.Location = new System.Drawing.Point(8, 9);
            this.lbl_fileName.Name = "lbl_fileName";
            this.lbl_fileName.Size = new System.Drawing.Size(0, 13);
            this.lbl_fileName.TabIndex = 2;
            // 
            // okButton
            // 
            this.okButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.helpProvider1.SetHelpKeyword(this.okButton, "OK");
            this.helpProvider1.SetHelpNavigator(this.okButton, System.Windows.Forms.HelpNavigator.KeywordIndex);
            this.okButton.Location = new System.Drawing.Point(723, 5);
            this.okButton.Name = "okButton";
            this.helpProvider1.SetShowHelp(this.okButton, true);
            this.okButton.Size = new System.Drawing.Size(75, 23);
            this.okButton.TabIndex = 1;
            this.okButton.Text = "OK";
            this.okButton.UseVisualStyleBackColor = true;
            this.okButton.Click += new System.EventHandler(this.okButton_Click);
            // 
            // cancelButton
            // 
            this.cancelButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.helpProvider1.SetHelpKeyword(this.cancelButton, "Cancel");
            this.helpProvider1.SetHelpNavigator(this.cancelButton, System.Windows.Forms.HelpNavigator.KeywordIndex);
            this.cancelButton.Location = new System.Drawing.Point(879, 5);
            this.cancelButton.Name = "cancelButton";
            this.helpProvider1.SetShowHelp(this.cancelButton, true);
            this.cancelButton.Size = new System.Drawing.Size(75, 23);
            this.cancelButton.TabIndex = 0;
            this.cancelButton.Text = "Cancel";
            this.cancelButton.UseVisualStyleBackColor = true;
            this.cancelButton.Click += new System.EventHandler(this.cancelButton_Click);
            // 
            // menuStrip1
            // 
            this.menuStrip1.BackColor = System.Drawing.SystemColors.Control;
            this.menuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.fileToolStripMenuItem,
            this.viewMenuItem,
            this.helpToolStripMenuItem,
            this.toolStripComboBox1,
            this.toolStripComboBox2,
            this.frequencyToolStripMenuItem,
            this.toolStripTextBox1,
            this.notesToolStripMenuItem});
            this.menuStrip1.Location = new System.Drawing.Point(0, 0);
            this.menuStrip1.Name = "menuStrip1";
            this.menuStrip1.Size = new System.Drawing.Size(967, 25);
            this.menuStrip1.TabIndex = 2;
            this.menuStrip1.Text = "menuStrip1";
            // 
            // fileToolStripMenuItem
            // 
            this.fileToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.newFileToolStripMenuItem,
            this.openFileToolStripMenuItem,
            this.importTSPParametersToolStripMenuItem,
            this.revertToolStripMenuItem,
            this.saveAstoolStripMenuItem,
            this.printSelectedToolStripMenuItem,
            this.printToolStripMenuItem,
            this.printPreviewToolStripMenuItem,
            this.toolStripSeparator1,
            this.exitToolStripMenuItem});
            this.fileToolStripMenuItem.Name = "fileToolStripMenuItem";
            this.fileToolStripMenuItem.Size = new System.Drawing.Size(35, 21);
            this.fileToolStripMenuItem.Text = "&File";
            this.fileToolStripMenuItem.Click += new System.EventHandler(this.fileToolStripMenuItem_Click);
            // 
            // newFileToolStripMenuItem
            // 
            this.newFileToolStripMenuItem.Name = "newFileToolStripMenuItem";
            this.newFileToolStripMenuItem.Size = new System.Drawing.Size(196, 22);
            this.newFileToolStripMenuItem.Text = "&New File";
            this.newFileToolStripMenuItem.ToolTipText = "Clears current data";
            this.newFileToolStripMenuItem.Click += new System.EventHandler(this.newFileToolStripMenuItem_Click);
            // 
            // openFileToolStripMenuItem
            // 
            this.openFileToolStripMenuItem.Name = "openFileToolStripMenuItem";
            this.openFileToolStripMenuItem.Size = new System.Drawing.Size(196, 22);
            this.openFileToolStripMenuItem.Text = "&Import File";
            this.openFileToolStripMenuItem.ToolTipText = "Loads an RBC File and associates it with SGs existing in VISSIM if possible";
            this.openFileToolStripMenuItem.Click += new System.EventHandler(this.openFileToolStripMenuItem_Click);
            // 
            // importTSPParametersToolStripMenuItem
            // 
            this.importTSPParametersToolStripMenuItem.Name = "importTSPParametersToolStripMenuItem";
            this.importTSPParametersToolStripMenuItem.Size = new System.Drawing.Size(196, 22);
            this.importTSPParametersToolStripMenuItem.Text = "Import TSP Parameters";
            this.importTSPParametersToolStripMenuItem.Visible = false;
            this.importTSPParametersToolStripMenuItem.Click += new System.EventHandler(this.importTSPParametersToolStripMenuItem_Click);
            // 
            // revertToolStripMenuItem
            // 
            this.revertToolStripMenuItem.Name = "revertToolStripMenuItem";
            this.revertToolStripMenuItem.Size = new System.Drawing.Size(196, 22);
            this.revertToolStripMenuItem.Text = "Revert";
            this.revertToolStripMenuItem.Click += new System.EventHandler(this.revertToolStripMenuItem_Click);
            // 
            // saveAstoolStripMenuItem
            // 
            this.saveAstoolStripMenuItem.Name = "saveAstoolStripMenuItem";
            this.saveAstoolStripMenuItem.Size = new System.Drawing.Size(196, 22);
            this.saveAstoolStripMenuItem.Text = "&Save File As";
            this.saveAstoolStripMenuItem.ToolTipText = "Saves the current file as a new file";
            this.saveAstoolStripMenuItem.Click += new System.EventHandler(this.saveAstoolStripMenuItem_Click);
            // 
            // printSelectedToolStripMenuItem
            // 
            this.printSelectedToolStripMenuItem.Checked = true;
            this.printSelectedToolStripMenuItem.CheckOnClick = true;
            this.printSelectedToolStripMenuItem.CheckState = System.Windows.Forms.CheckState.Checked;
            this.printSelectedToolStripMenuItem.Name = "printSelectedToolStripMenuItem";
            this.printSelectedToolStripMenuItem.Size = new System.Drawing.Size(196, 22);
            this.printSelectedToolStripMenuItem.Text = "Print Selected";
            this.printSelectedToolStripMenuItem.ToolTipText = "Print only tables and rows that are visible";
            // 
            // printToolStripMenuItem
            // 
            this.printToolStripMenuItem.Name = "printToolStripMenuItem";
            this.printToolStripMenuItem.Size = new System.Drawing.Size(196, 22);
            this.printToolStripMenuItem.Text = "Print";
            this.printToolStripMenuItem.ToolTipText = "Prints the data from the file";
            this.printToolStripMenuItem.Click += new System.EventHandler(this.printToolStripMenuItem_Click);
            // 
            // printPreviewToolStripMenuItem
            // 
            this.printPreviewToolStripMenuItem.Name = "printPreviewToolStripMenuItem";
            this.printPreviewToolStripMenuItem.Size = new System.Drawing.Size(196, 22);
            this.printPreviewToolStripMenuItem.Text = "Print Preview";
            this.printPreviewToolStripMenuItem.ToolTipText = "Previews the data from the file as it would be printed";
            this.printPreviewToolStripMenuItem.Click += new System.EventHandler(this.printPreviewToolStripMenuItem_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(193, 6);
            // 
            // exitToolStripMenuItem
            // 
            this.exitToolStripMenuItem.Name = "exitToolStripMenuItem";
            this.exitToolStripMenuItem.Size = new System.Drawing.Size(196, 22);
            this.exitToolStripMenuItem.Text = "E&xit";
            this.exitToolStripMenuItem.ToolTipText = "Exits RBC and does not save the current file";
            this.exitToolStripMenuItem.Click += new System.EventHandler(this.exitToolStripMenuItem_Click);
            // 
            // viewMenuItem
            // 
            this.viewMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.basicViewToolStripMenuItem,
            this.viewTreeviewMenuItem,
            this.viewMessagesMenuItem,
            this.saveSettingsToolStripMenuItem1,
            this.loadSettingsToolStripMenuItem1});
            this.viewMenuItem.Name = "viewMenuItem";
            this.viewMenuItem.Size = new System.Drawing.Size(41, 21);
            this.viewMenuItem.Text = "&View";
            this.viewMenuItem.Click += new System.EventHandler(this.viewMenuItem_Click);
            // 
            // basicViewToolStripMenuItem
            // 
            this.basicViewToolStripMenuItem.Name = "basicViewToolStripMenuItem";
            this.basicViewToolStripMenuItem.Size = new System.Drawing.Size(156, 22);
            this.basicViewToolStripMenuItem.Text = "Basic View";
            this.basicViewToolStripMenuItem.ToolTipText = "Loads view for the basic data  needed for RBC";
            this.basicViewToolStripMenuItem.Click += new System.EventHandler(this.basicViewToolStripMenuItem_Click);
            // 
            // viewTreeviewMenuItem
            // 
            this.viewTreeviewMenuItem.Checked = true;
            this.viewTreeviewMenuItem.CheckOnClick = true;
            this.viewTreeviewMenuItem.CheckState = System.Windows.Forms.CheckState.Checked;
            this.viewTreeviewMenuItem.Name = "viewTreeviewMenuItem";
            this.viewTreeviewMenuItem.Size = new System.Drawing.Size(156, 22);
            this.viewTreeviewMenuItem.Text = "&Tree View";
            this.viewTreeviewMenuItem.ToolTipText = "Hides or shows the Tree View";
            this.viewTreeviewMenuItem.Click += new System.EventHandler(this.viewTreeviewMenuItem_Click);
            // 
            // viewMessagesMenuItem
            // 
            this.viewMessagesMenuItem.Checked = true;
            this.viewMessagesMenuItem.CheckOnClick = true;
            this.viewMessagesMenuItem.CheckState = System.Windows.Forms.CheckState.Checked;
            this.viewMessagesMenuItem.Name = "viewMessagesMenuItem";
            this.viewMessagesMenuItem.Size = new System.Drawing.Size(156, 22);
            this.viewMessagesMenuItem.Text = "&Message Panel";
            this.viewMessagesMenuItem.ToolTipText = "Hides or shows the Message Panel";
            this.viewMessagesMenuItem.Click += new System.EventHandler(this.viewMessagesMenuItem_Click);
            // 
            // saveSettingsToolStripMenuItem1
            // 
            this.saveSettingsToolStripMenuItem1.Name = "saveSettingsToolStripMenuItem1";
            this.saveSettingsToolStripMenuItem1.Size = new System.Drawing.Size(156, 22);
            this.saveSettingsToolStripMenuItem1.Text = "&Save Settings";
            this.saveSettingsToolStripMenuItem1.Click += new System.EventHandler(this.saveSettingsToolStripMenuItem_Click);
            // 
            // loadSettingsToolStripMenuItem1
            // 
            this.loadSettingsToolStripMenuItem1.Name = "loadSettingsToolStripMenuItem1";
            this.loadSettingsToolStripMenuItem1.Size = new System.Drawing.Size(156, 22);
            this.loadSettingsToolStripMenuItem1.Text = "&Load Settings";
            this.loadSettingsToolStripMenuItem1.Click += new System.EventHandler(this.loadSettingsToolStripMenuItem_Click);
            // 
            // helpToolStripMenuItem
            // 
            this.helpToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.helpToolStripMenuItem1,
            this.aboutToolStripMenuItem1});
            this.helpToolStripMenuItem.Name = "helpToolStripMenuItem";
            this.helpToolStripMenuItem.Size = new System.Drawing.Size(40, 21);
            this.helpToolStripMenuItem.Text = "&Help";
            this.helpToolStripMenuItem.Click += new System.EventHandler(this.helpToolStripMenuItem_Click);
            // 
            // helpToolStripMenuItem1
            // 
            this.helpToolStripMenuItem1.Name = "helpToolStripMenuItem1";
            this.helpToolStripMenuItem1.Size = new System.Drawing.Size(114, 22);
            this.helpToolStripMenuItem1.Text = "&Help";
            this.helpToolStripMenuItem1.ToolTipText = "Opens the RBC Manual";
            this.helpToolStripMenuItem1.Click += new System.EventHandler(this.helpToolStripMenuItem1_Click);
            // 
            // aboutToolStripMenuItem1
            // 
            this.aboutToolStripMenuItem1.Name = "aboutToolStripMenuItem1";
            this.aboutToolStripMenuItem1.Size = new System.Drawing.Size(114, 22);
            this.aboutToolStripMenuItem1.Text = "&About";
            this.aboutToolStripMenuItem1.Click += new System.EventHandler(this.aboutToolStripMenuItem1_Click);
            // 
            // toolStripComboBox1
            // 
            this.toolStripComboBox1.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this.toolStripComboBox1.Items.AddRange(new object[] {
            " ",
            "Min of All Controllers",
            "Max of All Controllers",
            "Resolution"});
            this.toolStripComboBox1.Name = "toolStripComboBox1";
            this.toolStripComboBox1.Size = new System.Drawing.Size(130, 21);
            this.toolStripComboBox1.Text = " ";
            this.toolStripComboBox1.Visible = false;
            // 
            // toolStripComboBox2
            // 
            this.toolStripComboBox2.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this.toolStripComboBox2.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.toolStripComboBox2.Items.AddRange(new object[] {
            "1",
            "2",
            "3",
            "4",
            "5",
            "6",
            "7",
            "8",
            "9",
            "10"});
            this.toolStripComboBox2.MaxDropDownItems = 10;
            this.toolStripComboBox2.Name = "toolStripComboBox2";
            this.toolStripComboBox2.Size = new System.Drawing.Size(75, 21);
            this.toolStripComboBox2.SelectedIndexChanged += new System.EventHandler(this.toolStripComboBox2_SelectedIndexChanged);
            // 
            // frequencyToolStripMenuItem
            // 
            this.frequencyToolStripMenuItem.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this.frequencyToolStripMenuItem.Name = "frequencyToolStripMenuItem";
            this.frequencyToolStripMenuItem.Size = new System.Drawing.Size(70, 21);
            this.frequencyToolStripMenuItem.Text = "Frequency";
            this.frequencyToolStripMenuItem.Click += new System.EventHandler(this.frequencyToolStripMenuItem_Click);
            // 
            // toolStripTextBox1
            // 
            this.toolStripTextBox1.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this.toolStripTextBox1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.toolStripTextBox1.MaxLength = 128;
            this.toolStripTextBox1.Name = "toolStripTextBox1";
            this.toolStripTextBox1.Size = new System.Drawing.Size(300, 21);
            this.toolStripTextBox1.Leave += new System.EventHandler(this.toolStripTextBox1_Leave);
            this.toolStripTextBox1.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.toolStripTextBox1_KeyPress);
            // 
            // notesToolStripMenuItem
            // 
            this.notesToolStripMenuItem.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this.notesToolStripMenuItem.Name = "notesToolStripMenuItem";
            this.notesToolStripMenuItem.Size = new System.Drawing.Size(47, 21);
            this.notesToolStripMenuItem.Text = "&Notes";
            this.notesToolStripMenuItem.Click += new System.EventHandler(this.notesToolStripMenuItem_Click);
            // 
            // splitContainer1
            // 
            this.splitContainer1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.splitContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer1.Location = new System.Drawing.Point(0, 25);
            this.splitContainer1.Margin = new System.Windows.Forms.Padding(3, 0, 3, 0);
            this.splitContainer1.Name = "splitContainer1";
            // 
            // splitContainer1.Panel1
            // 
            this.splitContainer1.Panel1.Controls.Add(this.propertyGrid1);
            this.splitContainer1.Panel1.Controls.Add(this.button4);
            this.splitContainer1.Panel1.Controls.Add(this.propertyGrid2);
            this.splitContainer1.Panel1.Controls.Add(this.button2);
            this.splitContainer1.Panel1.Controls.Add(this.treeView1);
            this.splitContainer1.Panel1.Resize += new System.EventHandler(this.splitContainer1_Panel1_Resize);
            // 
            // splitContainer1.Panel2
            // 
            this.splitContainer1.Panel2.BackColor = System.Drawing.SystemColors.Window;
            this.splitContainer1.Panel2.Controls.Add(this.vScrollBar);
            this.splitContainer1.Panel2.Controls.Add(this.panel2);
            this.splitContainer1.Panel2.Resize += new System.EventHandler(this.splitContainer1_Panel2_Resize);
            this.splitContainer1.Size = new System.Drawing.Size(967, 342);
            this.splitContainer1.SplitterDistance = 190;
            this.splitContainer1.SplitterWidth = 1;
            this.splitContainer1.TabIndex = 6;
            this.splitContainer1.Resize += new System.EventHandler(this.splitContainer1_Resize);
            // 
            // propertyGrid1
            // 
            this.propertyGrid1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.propertyGrid1.CommandsDisabledLinkColor = System.Drawing.SystemColors.Window;
            this.propertyGrid1.CommandsForeColor = System.Drawing.SystemColors.Control;
            this.propertyGrid1.CommandsVisibleIfAvailable = false;
            this.propertyGrid1.HelpBackColor = System.Drawing.SystemColors.Window;
            this.helpProvider1.SetHelpKeyword(this.propertyGrid1, "Pattern Globals");
            this.helpProvider1.SetHelpNavigator(this.propertyGrid1, System.Windows.Forms.HelpNavigator.KeywordIndex);
            this.propertyGrid1.HelpVisible = false;
            this.propertyGrid1.LineColor = System.Drawing.SystemColors.Control;
            this.propertyGrid1.Location = new System.Drawing.Point(-1, 301);
            this.propertyGrid1.Margin = new System.Windows.Forms.Padding(0);
            this.propertyGrid1.Name = "propertyGrid1";
            this.propertyGrid1.PropertySort = System.Windows.Forms.PropertySort.NoSort;
            this.helpProvider1.SetShowHelp(this.propertyGrid1, true);
            this.propertyGrid1.Size = new System.Drawing.Size(189, 20);
            this.propertyGrid1.TabIndex = 0;
            this.propertyGrid1.ToolbarVisible = false;
            // 
            // button4
            // 
            this.button4.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.helpProvider1.SetHelpKeyword(this.button4, "Global Values");
            this.helpProvider1.SetHelpNavigator(this.button4, System.Windows.Forms.HelpNavigator.KeywordIndex);
            this.button4.Image = ((System.Drawing.Image)(resources.GetObject("button4.Image")));
            this.button4.ImageAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.button4.Location = new System.Drawing.Point(-1, 321);
            this.button4.Margin = new System.Windows.Forms.Padding(0);
            this.button4.Name = "button4";
            this.helpProvider1.SetShowHelp(this.button4, true);
            this.button4.Size = new System.Drawing.Size(189, 19);
            this.button4.TabIndex = 6;
            this.button4.Text = "Global Values";
            this.button4.UseVisualStyleBackColor = true;
            this.button4.Click += new System.EventHandler(this.button4_Click);
            // 
            // propertyGrid2
            // 
            this.propertyGrid2.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.helpProvider1.SetHelpKeyword(this.propertyGrid2, "Global Values");
            this.helpProvider1.SetHelpNavigator(this.propertyGrid2, System.Windows.Forms.HelpNavigator.KeywordIndex);
            this.propertyGrid2.HelpVisible = false;
            this.propertyGrid2.LineColor = System.Drawing.SystemColors.Control;
            this.propertyGrid2.Location = new System.Drawing.Point(0, 340);
            this.propertyGrid2.Margin = new System.Windows.Forms.Padding(0);
            this.propertyGrid2.Name = "propertyGrid2";
            this.propertyGrid2.PropertySort = System.Windows.Forms.PropertySort.Alphabetical;
            this.helpProvider1.SetShowHelp(this.propertyGrid2, true);
            this.propertyGrid2.Size = new System.Drawing.Size(188, 0);
            this.propertyGrid2.TabIndex = 7;
            this.propertyGrid2.ToolbarVisible = false;
            // 
            // button2
            // 
            this.button2.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.button2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.helpProvider1.SetHelpKeyword(this.button2, "Pattern Globals");
            this.helpProvider1.SetHelpNavigator(this.button2, System.Windows.Forms.HelpNavigator.KeywordIndex);
            this.button2.Image = ((System.Drawing.Image)(resources.GetObject("button2.Image")));
            this.button2.ImageAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.button2.Location = new System.Drawing.Point(-1, 282);
            this.button2.Margin = new System.Windows.Forms.Padding(0, 0, 3, 0);
            this.button2.Name = "button2";
            this.helpProvider1.SetShowHelp(this.button2, true);
            this.button2.Size = new System.Drawing.Size(189, 19);
            this.button2.TabIndex = 5;
            this.button2.Text = "Pattern 1";
            this.button2.UseVisualStyleBackColor = true;
            this.button2.MouseClick += new System.Windows.Forms.MouseEventHandler(this.button2_MouseClick);
            this.button2.MouseUp += new System.Windows.Forms.MouseEventHandler(this.button2_MouseUp);
            // 
            // treeView1
            // 
            this.treeView1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.treeView1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.treeView1.CheckBoxes = true;
            this.helpProvider1.SetHelpKeyword(this.treeView1, "Tree View");
            this.helpProvider1.SetHelpNavigator(this.treeView1, System.Windows.Forms.HelpNavigator.KeywordIndex);
            this.treeView1.Location = new System.Drawing.Point(0, 0);
            this.treeView1.Margin = new System.Windows.Forms.Padding(0);
            this.treeView1.Name = "treeView1";
            treeNode1.Name = "Node0";
            treeNode1.Text = "SG Number";
            treeNode2.Name = "sgName";
            treeNode2.Text = "SG Name";
            treeNode3.Name = "Node0";
            treeNode3.Text = "Min Green";
            treeNode4.Name = "Node1";
            treeNode4.Text = "Vehicle Extension";
            treeNode5.Name = "Node2";
            treeNode5.Text = "Max 1";
            treeNode6.Name = "Node3";
            treeNode6.Text = "Yellow";
            treeNode7.Name = "Node4";
            treeNode7.Text = "Red Clearance";
            treeNode8.Name = "Node5";
            treeNode8.Text = "Ped SG Number";
            treeNode9.Name = "Node6";
            treeNode9.Text = "Walk";
            treeNode10.Name = "Node7";
            treeNode10.Text = "Ped Clear (FDW)";
            treeNode11.Name = "Node13";
            treeNode11.Text = "Start Up";
            treeNode12.Name = "Node14";
            treeNode12.Text = "Min Recall";
            treeNode13.Name = "Node15";
            treeNode13.Text = "Max Recall";
            treeNode14.Name = "Node16";
            treeNode14.Text = "Ped Recall";
            treeNode15.Name = "Node17";
            treeNode15.Text = "Soft Recall";
            treeNode16.Name = "Node0";
            treeNode16.Text = "NSE Max Recall";
            treeNode17.Name = "Node18";
            treeNode17.Text = "Dual Entry";
            treeNode18.Name = "node_balMaxSpeed";
            treeNode18.Text = "Max Speed";
            treeNode19.Name = "Node3";
            treeNode19.Text = "Basic";
            treeNode20.Name = "Node0";
            treeNode20.Text = "Max 2";
            treeNode21.Name = "Node17";
            treeNode21.Text = "Max 3";
            treeNode22.Name = "Node1";
            treeNode22.Text = "Max Extension";
            treeNode23.Name = "Node7";
            treeNode23.Text = "Red Revert";
            treeNode24.Name = "Node10";
            treeNode24.Text = "CS Min Green";
            treeNode25.Name = "Node8";
            treeNode25.Text = "Added Initial";
            treeNode26.Name = "Node9";
            treeNode26.Text = "Max Initial";
            treeNode27.Name = "Node10";
            treeNode27.Text = "Min Gap";
            treeNode28.Name = "Node11";
            treeNode28.Text = "Reduce After";
            treeNode29.Name = "Node12";
            treeNode29.Text = "Time To Reduce";
            treeNode30.Name = "";
            treeNode30.Text = "Delayed Walk";
            treeNode31.Name = "Node2";
            treeNode31.Text = "Walk Expand";
            treeNode32.Name = "Node3";
            treeNode32.Text = "Walk Rest";
            treeNode33.Name = "Node4";
            treeNode33.Text = "Ped Recycle";
            treeNode34.Name = "Node13";
            treeNode34.Text = "Ped Scramble";
            treeNode35.Name = "Node5";
            treeNode35.Text = "Yellow Lock";
            treeNode36.Name = "Node6";
            treeNode36.Text = "Red Lock";
            treeNode37.Name = "Node8";
            treeNode37.Text = "No Term Call";
            treeNode38.Name = "Node9";
            treeNode38.Text = "Cond. Service";
            treeNode39.Name = "Node15";
            treeNode39.Text = "CNA";
            treeNode40.Name = "Node4";
            treeNode40.Text = "Advanced";
            treeNode41.Name = "Node2";
            treeNode41.Text = "Timing by SG";
            treeNode42.Name = "";
            treeNode42.Text = "Splits";
            treeNode43.Name = "";
            treeNode43.Text = "Splits Extension";
            treeNode44.Name = "";
            treeNode44.Text = "Floating Green";
            treeNode45.Name = "";
            treeNode45.Text = "Perm Min Green";
            treeNode46.Name = "";
            treeNode46.Text = "Min Green";
            treeNode47.Name = "";
            treeNode47.Text = "Alternate Max";
            treeNode48.Name = "";
            treeNode48.Text = "Veh Extension";
            treeNode49.Name = "";
            treeNode49.Text = "Transition Min";
            treeNode50.Name = "";
            treeNode50.Text = "Transition Max";
            treeNode51.Name = "Node0";
            treeNode51.Text = "Force Off";
            treeNode52.Name = "Node1";
            treeNode52.Text = "Permissive Start";
            treeNode53.Name = "Node2";
            treeNode53.Text = "Permissive End";
            treeNode54.Name = "";
            treeNode54.Text = "Max 2";
            treeNode55.Name = "";
            treeNode55.Text = "Max 3";
            treeNode56.Name = "";
            treeNode56.Text = "Floating Force Off";
            treeNode57.Name = "";
            treeNode57.Text = "Coordinated";
            treeNode58.Name = "";
            treeNode58.Text = "Walk Rest";
            treeNode59.Name = "";
            treeNode59.Text = "Ped Recall";
            treeNode60.Name = "";
            treeNode60.Text = "Min Recall";
            treeNode61.Name = "";
            treeNode61.Text = "Max Recall";
            treeNode62.Name = "";
            treeNode62.Text = "NSE Max Recall";
            treeNode63.Name = "";
            treeNode63.Text = "Veh Omit";
            treeNode64.Name = "";
            treeNode64.Text = "Ped Omit";
            treeNode65.Name = "";
            treeNode65.Text = "Max Inhibit";
            treeNode66.Name = "";
            treeNode66.Text = "Lead";
            treeNode67.Name = "";
            treeNode67.Text = "CNA";
            treeNode68.Name = "Node0";
            treeNode68.Text = "Veh=Ped Permissive";
            treeNode69.Name = "node_wfDelayP1";
            treeNode69.Text = "WF Delay";
            treeNode70.Name = "node_wfNumStopsP1";
            treeNode70.Text = "WF Num Stops";
            treeNode71.Name = "node_wfQueueLenP1";
            treeNode71.Text = "WF Queue Length";
            treeNode72.Name = "Node6";
            treeNode72.Text = "Pattern 1";
            treeNode73.Name = "";
            treeNode73.Text = "Splits";
            treeNode74.Name = "";
            treeNode74.Text = "Splits Extension";
            treeNode75.Name = "";
            treeNode75.Text = "Floating Green";
            treeNode76.Name = "";
            treeNode76.Text = "Perm Min Green";
            treeNode77.Name = "";
            treeNode77.Text = "Min Green";
            treeNode78.Name = "";
            treeNode78.Text = "Alternate Max";
            treeNode79.Name = "";
            treeNode79.Text = "Veh Extension";
            treeNode80.Name = "";
            treeNode80.Text = "Transition Min";
            treeNode81.Name = "";
            treeNode81.Text = "Transition Max";
            treeNode82.Name = "Node3";
            treeNode82.Text = "Force Off";
            treeNode83.Name = "Node4";
            treeNode83.Text = "Permissive Start";
            treeNode84.Name = "Node5";
            treeNode84.Text = "Permissive End";
            treeNode85.Name = "";
            treeNode85.Text = "Max 2";
            treeNode86.Name = "";
            treeNode86.Text = "Max 3";
            treeNode87.Name = "";
            treeNode87.Text = "Floating Force Off";
            treeNode88.Name = "";
            treeNode88.Text = "Coordinated";
            treeNode89.Name = "";
            treeNode89.Text = "Walk Rest";
            treeNode90.Name = "";
            treeNode90.Text = "Ped Recall";
            treeNode91.Name = "";
            treeNode91.Text = "Min Recall";
            treeNode92.Name = "";
            treeNode92.Text = "Max Recall";
            treeNode93.Name = "";
            treeNode93.Text = "NSE Max Recall";
            treeNode94.Name = "";
            treeNode94.Text = "Veh Omit";
            treeNode95.Name = "";
            treeNode95.Text = "Ped Omit";
            treeNode96.Name = "";
            treeNode96.Text = "Max Inhibit";
            treeNode97.Name = "";
            treeNode97.Text = "Lead";
            treeNode98.Name = "";
            treeNode98.Text = "CNA";
            treeNode99.Name = "Node1";
            treeNode99.Text = "Veh=Ped Permissive";
            treeNode100.Name = "node_wfDelayP2";
            treeNode100.Text = "WF Delay";
            treeNode101.Name = "node_wfNumStopsP2";
            treeNode101.Text = "WF Num Stops";
            treeNode102.Name = "node_wfQueueLenP2";
            treeNode102.Text = "WF Queue Length";
            treeNode103.Name = "Node1";
            treeNode103.Text = "Pattern 2";
            treeNode104.Name = "";
            treeNode104.Text = "Splits";
            treeNode105.Name = "";
            treeNode105.Text = "Splits Extension";
            treeNode106.Name = "";
            treeNode106.Text = "Floating Green";
            treeNode107.Name = "";
            treeNode107.Text = "Perm Min Green";
            treeNode108.Name = "";
            treeNode108.Text = "Min Green";
            treeNode109.Name = "";
            treeNode109.Text = "Alternate Max";
            treeNode110.Name = "";
            treeNode110.Text = "Veh Extension";
            treeNode111.Name = "";
            treeNode111.Text = "Transition Min";
            treeNode112.Name = "";
            treeNode112.Text = "Transition Max";
            treeNode113.Name = "Node6";
            treeNode113.Text = "Force Off";
            treeNode114.Name = "Node7";
            treeNode114.Text = "Permissive Start";
            treeNode115.Name = "Node8";
            treeNode115.Text = "Permissive End";
            treeNode116.Name = "";
            treeNode116.Text = "Max 2";
            treeNode117.Name = "";
            treeNode117.Text = "Max 3";
            treeNode118.Name = "";
            treeNode118.Text = "Floating Force Off";
            treeNode119.Name = "";
            treeNode119.Text = "Coordinated";
            treeNode120.Name = "";
            treeNode120.Text = "Walk Rest";
            treeNode121.Name = "";
            treeNode121.Text = "Ped Recall";
            treeNode122.Name = "";
            treeNode122.Text = "Min Recall";
            treeNode123.Name = "";
            treeNode123.Text = "Max Recall";
            treeNode124.Name = "";
            treeNode124.Text = "NSE Max Recall";
            treeNode125.Name = "";
            treeNode125.Text = "Veh Omit";
            treeNode126.Name = "";
            treeNode126.Text = "Ped Omit";
            treeNode127.Name = "";
            treeNode127.Text = "Max Inhibit";
            treeNode128.Name = "";
            treeNode128.Text = "Lead";
            treeNode129.Name = "";
            treeNode129.Text = "CNA";
            treeNode130.Name = "Node2";
            treeNode130.Text = "Veh=Ped Permissive";
            treeNode131.Name = "node_wfDelayP3";
            treeNode131.Text = "WF Delay";
            treeNode132.Name = "node_wfNumStopsP3";
            treeNode132.Text = "WF Num Stops";
            treeNode133.Name = "node_wfQueueLenP3";
            treeNode133.Text = "WF Queue Length";
            treeNode134.Name = "Node2";
            treeNode134.Text = "Pattern 3";
            treeNode135.Name = "";
            treeNode135.Text = "Splits";
            treeNode136.Name = "";
            treeNode136.Text = "Splits Extension";
            treeNode137.Name = "";
            treeNode137.Text = "Floating Green";
            treeNode138.Name = "";
            treeNode138.Text = "Perm Min Green";
            treeNode139.Name = "";
            treeNode139.Text = "Min Green";
            treeNode140.Name = "";
            treeNode140.Text = "Alternate Max";
            treeNode141.Name = "";
            treeNode141.Text = "Veh Extension";
            treeNode142.Name = "";
            treeNode142.Text = "Transition Min";
            treeNode143.Name = "";
            treeNode143.Text = "Transition Max";
            treeNode144.Name = "Node9";
            treeNode144.Text = "Force Off";
            treeNode145.Name = "Node10";
            treeNode145.Text = "Permissive Start";
            treeNode146.Name = "Node11";
            treeNode146.Text = "Permissive End";
            treeNode147.Name = "";
            treeNode147.Text = "Max 2";
            treeNode148.Name = "";
            treeNode148.Text = "Max 3";
            treeNode149.Name = "";
            treeNode149.Text = "Floating Force Off";
            treeNode150.Name = "";
            treeNode150.Text = "Coordinated";
            treeNode151.Name = "";
            treeNode151.Text = "Walk Rest";
            treeNode152.Name = "";
            treeNode152.Text = "Ped Recall";
            treeNode153.Name = "";
            treeNode153.Text = "Min Recall";
            treeNode154.Name = "";
            treeNode154.Text = "Max Recall";
            treeNode155.Name = "";
            treeNode155.Text = "NSE Max Recall";
            treeNode156.Name = "";
            treeNode156.Text = "Veh Omit";
            treeNode157.Name = "";
            treeNode157.Text = "Ped Omit";
            treeNode158.Name = "";
            treeNode158.Text = "Max Inhibit";
            treeNode159.Name = "";
            treeNode159.Text = "Lead";
            treeNode160.Name = "";
            treeNode160.Text = "CNA";
            treeNode161.Name = "Node3";
            treeNode161.Text = "Veh=Ped Permissive";
            treeNode162.Name = "node_wfDelayP4";
            treeNode162.Text = "WF Delay";
            treeNode163.Name = "node_wfNumStopsP4";
            treeNode163.Text = "WF Num Stops";
            treeNode164.Name = "node_wfQueueLenP4";
            treeNode164.Text = "WF Queue Length";
            treeNode165.Name = "Node3";
            treeNode165.Text = "Pattern 4";
            treeNode166.Name = "";
            treeNode166.Text = "Splits";
            treeNode167.Name = "";
            treeNode167.Text = "Splits Extension";
            treeNode168.Name = "";
            treeNode168.Text = "Floating Green";
            treeNode169.Name = "";
            treeNode169.Text = "Perm Min Green";
            treeNode170.Name = "";
            treeNode170.Text = "Min Green";
            treeNode171.Name = "";
            treeNode171.Text = "Alternate Max";
            treeNode172.Name = "";
            treeNode172.Text = "Veh Extension";
            treeNode173.Name = "";
            treeNode173.Text = "Transition Min";
            treeNode174.Name = "";
            treeNode174.Text = "Transition Max";
            treeNode175.Name = "Node12";
            treeNode175.Text = "Force Off";
            treeNode176.Name = "Node13";
            treeNode176.Text = "Permissive Start";
            treeNode177.Name = "Node14";
            treeNode177.Text = "Permissive End";
            treeNode178.Name = "";
            treeNode178.Text = "Max 2";
            treeNode179.Name = "";
            treeNode179.Text = "Max 3";
            treeNode180.Name = "";
            treeNode180.Text = "Floating Force Off";
            treeNode181.Name = "";
            treeNode181.Text = "Coordinated";
            treeNode182.Name = "";
            treeNode182.Text = "Walk Rest";
            treeNode183.Name = "";
            treeNode183.Text = "Ped Recall";
            treeNode184.Name = "";
            treeNode184.Text = "Min Recall";
            treeNode185.Name = "";
            treeNode185.Text = "Max Recall";
            treeNode186.Name = "";
            treeNode186.Text = "NSE Max Recall";
            treeNode187.Name = "";
            treeNode187.Text = "Veh Omit";
            treeNode188.Name = "";
            treeNode188.Text = "Ped Omit";
            treeNode189.Name = "";
            treeNode189.Text = "Max Inhibit";
            treeNode190.Name = "";
            treeNode190.Text = "Lead";
            treeNode191.Name = "";
            treeNode191.Text = "CNA";
            treeNode192.Name = "Node4";
            treeNode192.Text = "Veh=Ped Permissive";
            treeNode193.Name = "node_wfDelayP5";
            treeNode193.Text = "WF Delay";
            treeNode194.Name = "node_wfNumStopsP5";
            treeNode194.Text = "WF Num Stops";
            treeNode195.Name = "node_wfQueueLenP5";
            treeNode195.Text = "WF Queue Length";
            treeNode196.Name = "Node4";
            treeNode196.Text = "Pattern 5";
            treeNode197.Name = "";
            treeNode197.Text = "Splits";
            treeNode198.Name = "";
            treeNode198.Text = "Splits Extension";
            treeNode199.Name = "";
            treeNode199.Text = "Floating Green";
            treeNode200.Name = "";
            treeNode200.Text = "Perm Min Green";
            treeNode201.Name = "";
            treeNode201.Text = "Min Green";
            treeNode202.Name = "";
            treeNode202.Text = "Alternate Max";
            treeNode203.Name = "";
            treeNode203.Text = "Veh Extension";
            treeNode204.Name = "";
            treeNode204.Text = "Transition Min";
            treeNode205.Name = "";
            treeNode205.Text = "Transition Max";
            treeNode206.Name = "Node15";
            treeNode206.Text = "Force Off";
            treeNode207.Name = "Node16";
            treeNode207.Text = "Permissive Start";
            treeNode208.Name = "Node17";
            treeNode208.Text = "Permissive End";
            treeNode209.Name = "";
            treeNode209.Text = "Max 2";
            treeNode210.Name = "";
            treeNode210.Text = "Max 3";
            treeNode211.Name = "";
            treeNode211.Text = "Floating Force Off";
            treeNode212.Name = "";
            treeNode212.Text = "Coordinated";
            treeNode213.Name = "";
            treeNode213.Text = "Walk Rest";
            treeNode214.Name = "";
            treeNode214.Text = "Ped Recall";
            treeNode215.Name = "";
            treeNode215.Text = "Min Recall";
            treeNode216.Name = "";
            treeNode216.Text = "Max Recall";
            treeNode217.Name = "";
            treeNode217.Text = "NSE Max Recall";
            treeNode218.Name = "";
            treeNode218.Text = "Veh Omit";
            treeNode219.Name = "";
            treeNode219.Text = "Ped Omit";
            treeNode220.Name = "";
            treeNode220.Text = "Max Inhibit";
            treeNode221.Name = "";
            treeNode221.Text = "Lead";
            treeNode222.Name = "";
            treeNode222.Text = "CNA";
            treeNode223.Name = "Node5";
            treeNode223.Text = "Veh=Ped Permissive";
            treeNode224.Name = "node_wfDelayP6";
            treeNode224.Text = "WF Delay";
            treeNode225.Name = "node_wfNumStopsP6";
            treeNode225.Text = "WF Num Stops";
            treeNode226.Name = "node_wfQueueLenP6";
            treeNode226.Text = "WF Queue Length";
            treeNode227.Name = "Node5";
            treeNode227.Text = "Pattern 6";
            treeNode228.Name = "";
            treeNode228.Text = "Splits";
            treeNode229.Name = "";
            treeNode229.Text = "Splits Extension";
            treeNode230.Name = "";
            treeNode230.Text = "Floating Green";
            treeNode231.Name = "";
            treeNode231.Text = "Perm Min Green";
            treeNode232.Name = "";
            treeNode232.Text = "Min Green";
            treeNode233.Name = "";
            treeNode233.Text = "Alternate Max";
            treeNode234.Name = "";
            treeNode234.Text = "Veh Extension";
            treeNode235.Name = "";
            treeNode235.Text = "Transition Min";
            treeNode236.Name = "";
            treeNode236.Text = "Transition Max";
            treeNode237.Name = "Node18";
            treeNode237.Text = "Force Off";
            treeNode238.Name = "Node19";
            treeNode238.Text = "Permissive Start";
            treeNode239.Name = "Node20";
            treeNode239.Text = "Permissive End";
            treeNode240.Name = "";
            treeNode240.Text = "Max 2";
            treeNode241.Name = "";
            treeNode241.Text = "Max 3";
            treeNode242.Name = "";
            treeNode242.Text = "Floating Force Off";
            treeNode243.Name = "";
            treeNode243.Text = "Coordinated";
            treeNode244.Name = "";
            treeNode244.Text = "Walk Rest";
            treeNode245.Name = "";
            treeNode245.Text = "Ped Recall";
            treeNode246.Name = "";
            treeNode246.Text = "Min Recall";
            treeNode247.Name = "";
            treeNode247.Text = "Max Recall";
            treeNode248.Name = "";
            treeNode248.Text = "NSE Max Recall";
            treeNode249.Name = "";
            treeNode249.Text = "Veh Omit";
            treeNode250.Name = "";
            treeNode250.Text = "Ped Omit";
            treeNode251.Name = "";
            treeNode251.Text = "Max Inhibit";
            treeNode252.Name = "";
            treeNode252.Text = "Lead";
            treeNode253.Name = "";
            treeNode253.Text = "CNA";
            treeNode254.Name = "Node6";
            treeNode254.Text = "Veh=Ped Permissive";
            treeNode255.Name = "node_wfDelayP7";
            treeNode255.Text = "WF Delay";
            treeNode256.Name = "node_wfNumStopsP7";
            treeNode256.Text = "WF Num Stops";
            treeNode257.Name = "node_wfQueueLenP7";
            treeNode257.Text = "WF Queue Length";
            treeNode258.Name = "Node6";
            treeNode258.Text = "Pattern 7";
            treeNode259.Name = "";
            treeNode259.Text = "Splits";
            treeNode260.Name = "";
            treeNode260.Text = "Splits Extension";
            treeNode261.Name = "";
            treeNode261.Text = "Floating Green";
            treeNode262.Name = "";
            treeNode262.Text = "Perm Min Green";
            treeNode263.Name = "";
            treeNode263.Text = "Min Green";
            treeNode264.Name = "";
            treeNode264.Text = "Alternate Max";
            treeNode265.Name = "";
            treeNode265.Text = "Veh Extension";
            treeNode266.Name = "";
            treeNode266.Text = "Transition Min";
            treeNode267.Name = "";
            treeNode267.Text = "Transition Max";
            treeNode268.Name = "Node21";
            treeNode268.Text = "Force Off";
            treeNode269.Name = "Node22";
            treeNode269.Text = "Permissive Start";
            treeNode270.Name = "Node23";
            treeNode270.Text = "Permissive End";
            treeNode271.Name = "";
            treeNode271.Text = "Max 2";
            treeNode272.Name = "";
            treeNode272.Text = "Max 3";
            treeNode273.Name = "";
            treeNode273.Text = "Floating Force Off";
            treeNode274.Name = "";
            treeNode274.Text = "Coordinated";
            treeNode275.Name = "";
            treeNode275.Text = "Walk Rest";
            treeNode276.Name = "";
            treeNode276.Text = "Ped Recall";
            treeNode277.Name = "";
            treeNode277.Text = "Min Recall";
            treeNode278.Name = "";
            treeNode278.Text = "Max Recall";
            treeNode279.Name = "";
            treeNode279.Text = "NSE Max Recall";
            treeNode280.Name = "";
            treeNode280.Text = "Veh Omit";
            treeNode281.Name = "";
            treeNode281.Text = "Ped Omit";
            treeNode282.Name = "";
            treeNode282.Text = "Max Inhibit";
            treeNode283.Name = "";
            treeNode283.Text = "CNA";
            treeNode284.Name = "Node7";
            treeNode284.Text = "Veh=Ped Permissive";
            treeNode285.Name = "node_wfDelayP8";
            treeNode285.Text = "WF Delay";
            treeNode286.Name = "node_wfNumStopsP8";
            treeNode286.Text = "WF Num Stops";
            treeNode287.Name = "node_wfQueueLenP8";
            treeNode287.Text = "WF Queue Length";
            treeNode288.Name = "Node7";
            treeNode288.Text = "Pattern 8";
            treeNode289.Name = "Node5";
            treeNode289.Text = "Patterns / Coordination";
            treeNode290.Name = "Node20";
            treeNode290.Text = "Pattern Schedule";
            treeNode291.Name = "Node15";
            treeNode291.Text = "Sequence";
            treeNode292.Name = "Node0";
            treeNode292.Text = "Conflict SGs";
            treeNode293.Name = "Node0";
            treeNode293.Text = "Overlap SG";
            treeNode294.Name = "Node0";
            treeNode294.Text = "Delay Green";
            treeNode295.Name = "Node1";
            treeNode295.Text = "Trail Green";
            treeNode296.Name = "Node2";
            treeNode296.Text = "Yellow Clearance";
            treeNode297.Name = "Node3";
            treeNode297.Text = "Red Clearance";
            treeNode298.Name = "Node0";
            treeNode298.Text = "Parent";
            treeNode299.Name = "Node1";
            treeNode299.Text = "Negative Green";
            treeNode300.Name = "Node2";
            treeNode300.Text = "Delay Enable";
            treeNode301.Name = "Node3";
            treeNode301.Text = "Trail Enable";
            treeNode302.Name = "Node4";
            treeNode302.Text = "Negative Vehicle";
            treeNode303.Name = "negativeovlNode";
            treeNode303.Text = "Negative Overlap";
            treeNode304.Name = "Node16";
            treeNode304.Text = "Overlaps";
            treeNode305.Name = "Node0";
            treeNode305.Text = "Base Timing";
            treeNode306.Name = "Node14";
            treeNode306.Text = "Detector Number";
            treeNode307.Name = "Node15";
            treeNode307.Text = "Delay";
            treeNode308.Name = "Node16";
            treeNode308.Text = "Extend";
            treeNode309.Name = "Node17";
            treeNode309.Text = "Carry Over";
            treeNode310.Name = "Node18";
            treeNode310.Text = "Queue Liimit";
            treeNode311.Name = "Node19";
            treeNode311.Text = "Detector Mode";
            treeNode312.Name = "Node20";
            treeNode312.Text = "Added Initial Mode";
            treeNode313.Name = "Node21";
            treeNode313.Text = "Call";
            treeNode314.Name = "Node22";
            treeNode314.Text = "Yellow Lock";
            treeNode315.Name = "Node23";
            treeNode315.Text = "Red Lock";
            treeNode316.Name = "Node24";
            treeNode316.Text = "Extend SGs";
            treeNode317.Name = "Node25";
            treeNode317.Text = "XSwitch SGs";
            treeNode318.Name = "node_balCallID";
            treeNode318.Text = "CallID";
            treeNode319.Name = "node_balSubCallID";
            treeNode319.Text = "Subtracted CallID";
            treeNode320.Name = "Node0";
            treeNode320.Text = "Vehicle";
            treeNode321.Name = "Node26";
            treeNode321.Text = "Detector Number";
            treeNode322.Name = "Node27";
            treeNode322.Text = "Call Peds";
            treeNode323.Name = "Node1";
            treeNode323.Text = "Pedestrian";
            treeNode324.Name = "Node1";
            treeNode324.Text = "Veh. Detector Number";
            treeNode325.Name = "Node2";
            treeNode325.Text = "Delay On";
            treeNode326.Name = "Node3";
            treeNode326.Text = "Delay Off";
            treeNode327.Name = "Node4";
            treeNode327.Text = "Control";
            treeNode328.Name = "Node5";
            treeNode328.Text = "Action";
            treeNode329.Name = "Node6";
            treeNode329.Text = "Action Index";
            treeNode330.Name = "Node2";
            treeNode330.Text = "Queue";
            treeNode331.Name = "Node19";
            treeNode331.Text = "Detectors";
            treeNode332.Name = "channelNode";
            treeNode332.Text = "Channel Number";
            treeNode333.Name = "connectToNode";
            treeNode333.Text = "Connect To";
            treeNode334.Name = "InOutNode";
            treeNode334.Text = "In / Out";
            treeNode335.Name = "indexNode";
            treeNode335.Text = "Index";
            treeNode336.Name = "scCommNode";
            treeNode336.Text = "SC Communication";
            treeNode337.Name = "Node23";
            treeNode337.Text = "Preempt";
            treeNode338.Name = "Node25";
            treeNode338.Text = "Track Clearance";
            treeNode339.Name = "Node0";
            treeNode339.Text = "Dwell / Exit";
            treeNode340.Name = "Node1";
            treeNode340.Text = "Preempt Inputs";
            treeNode341.Name = "Node22";
            treeNode341.Text = "Preempts";
            treeNode342.Name = "NodeDetSlack";
            treeNode342.Text = "Local Detector Slack";
            treeNode343.Name = "NodeDetThresh";
            treeNode343.Text = "Local Detector Threshold";
            treeNode344.Name = "NodeFreeSeq";
            treeNode344.Text = "Free Alt. Sequence";
            treeNode345.Name = "NodeCoordSeq";
            treeNode345.Text = "Coord. Alternative Sequence";
            treeNode346.Name = "NodeTransGlobals";
            treeNode346.Text = "Transit Globals";
            treeNode347.Name = "Node13";
            treeNode347.Text = "Use As Vissim SG";
            treeNode348.Name = "Node4";
            treeNode348.Text = "Parent";
            treeNode349.Name = "Node5";
            treeNode349.Text = "No Call SGs";
            treeNode350.Name = "Node6";
            treeNode350.Text = "Priority SGs";
            treeNode351.Name = "Node7";
            treeNode351.Text = "Min Green";
            treeNode352.Name = "Node8";
            treeNode352.Text = "Yellow";
            treeNode353.Name = "Node9";
            treeNode353.Text = "Red Clearance";
            treeNode354.Name = "Node10";
            treeNode354.Text = "Adv. Call Time";
            treeNode355.Name = "Node11";
            treeNode355.Text = "Extension";
            treeNode356.Name = "Node12";
            treeNode356.Text = "Call Mode";
            treeNode357.Name = "Node13";
            treeNode357.Text = "Priority";
            treeNode358.Name = "Nodesame";
            treeNode358.Text = "Reservice Inh. Same";
            treeNode359.Name = "Nodeall";
            treeNode359.Text = "Reservice Inh. All";
            treeNode360.Name = "Node0";
            treeNode360.Text = "Transit SGs";
            treeNode361.Name = "Node14";
            treeNode361.Text = "Vehicle SG Omits";
            treeNode362.Name = "Node15";
            treeNode362.Text = "Ped SG Omits";
            treeNode363.Name = "Node16";
            treeNode363.Text = "Priority Mode";
            treeNode364.Name = "Node17";
            treeNode364.Text = "Extend Limit";
            treeNode365.Name = "Node1";
            treeNode365.Text = "Coordination Priority";
            treeNode366.Name = "Node18";
            treeNode366.Text = "Vehicle SG Omits";
            treeNode367.Name = "Node19";
            treeNode367.Text = "Ped SG Omits";
            treeNode368.Name = "Node20";
            treeNode368.Text = "Priority Mode";
            treeNode369.Name = "Nodefreerecov";
            treeNode369.Text = "Free Recovery Mode";
            treeNode370.Name = "Node21";
            treeNode370.Text = "Extend Limit";
            treeNode371.Name = "Node2";
            treeNode371.Text = "Free Running Priority";
            treeNode372.Name = "Node0";
            treeNode372.Text = "Call";
            treeNode373.Name = "Node1";
            treeNode373.Text = "Call Transit SGs";
            treeNode374.Name = "Node2";
            treeNode374.Text = "Checkout Detectors";
            treeNode375.Name = "Node3";
            treeNode375.Text = "Delay Time";
            treeNode376.Name = "Node4";
            treeNode376.Text = "Extend Time";
            treeNode377.Name = "Node5";
            treeNode377.Text = "Travel Time";
            treeNode378.Name = "Node6";
            treeNode378.Text = "Travel Time Slack";
            treeNode379.Name = "NodeAdjustStep";
            treeNode379.Text = "Adjust Step";
            treeNode380.Name = "NodeAdjustMax";
            treeNode380.Text = "Adjust Max";
            treeNode381.Name = "Node0";
            treeNode381.Text = "Calling Pt. Detector";
            treeNode382.Name = "Node1";
            treeNode382.Text = "Lateness";
            treeNode383.Name = "Node7";
            treeNode383.Text = "Checkout Limit";
            treeNode384.Name = "Node8";
            treeNode384.Text = "Checkout Mode";
            treeNode385.Name = "Node12";
            treeNode385.Text = "Detector Type";
            treeNode386.Name = "Node9";
            treeNode386.Text = "Presence";
            treeNode387.Name = "Node10";
            treeNode387.Text = "Checkin";
            treeNode388.Name = "Node11";
            treeNode388.Text = "Checkout";
            treeNode389.Name = "Node3";
            treeNode389.Text = "Transit Inputs";
            treeNode390.Name = "Node26";
            treeNode390.Text = "Transit Priority";
            this.treeView1.Nodes.AddRange(new System.Windows.Forms.TreeNode[] {
            treeNode305,
            treeNode331,
            treeNode336,
            treeNode341,
            treeNode390});
            this.helpProvider1.SetShowHelp(this.treeView1, true);
            this.treeView1.ShowLines = false;
            this.treeView1.Size = new System.Drawing.Size(188, 282);
            this.treeView1.TabIndex = 0;
            this.treeView1.AfterCheck += new System.Windows.Forms.TreeViewEventHandler(this.treeView1_AfterCheck);
            this.treeView1.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.treeView1_AfterSelect);
            this.treeView1.MouseDown += new System.Windows.Forms.MouseEventHandler(this.treeView1_MouseDown);
            // 
            // vScrollBar
            // 
            this.vScrollBar.Dock = System.Windows.Forms.DockStyle.Right;
            this.vScrollBar.Location = new System.Drawing.Point(756, 0);
            this.vScrollBar.Name = "vScrollBar";
            this.vScrollBar.Size = new System.Drawing.Size(18, 340);
            this.vScrollBar.TabIndex = 1;
            this.vScrollBar.VisibleChanged += new System.EventHandler(this.vScrollBar_VisibleChanged);
            this.vScrollBar.ValueChanged += new System.EventHandler(this.vScrollBar_ValueChanged);
            this.vScrollBar.Scroll += new System.Windows.Forms.ScrollEventHandler(this.vScrollBar_Scroll);
            // 
            // panel2
            // 
            this.panel2.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left)));
            this.panel2.BackColor = System.Drawing.SystemColors.Control;
            this.helpProvider1.SetHelpKeyword(this.panel2, "Tables");
            this.helpProvider1.SetHelpNavigator(this.panel2, System.Windows.Forms.HelpNavigator.KeywordIndex);
            this.panel2.Location = new System.Drawing.Point(0, 0);
            this.panel2.Name = "panel2";
            this.helpProvider1.SetShowHelp(this.panel2, true);
            this.panel2.Size = new System.Drawing.Size(748, 340);
            this.panel2.TabIndex = 0;
            this.panel2.Resize += new System.EventHandler(this.panel2_Resize);
            // 
            // button3
            // 
            this.button3.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.helpProvider1.SetHelpKeyword(this.button3, "Log Panel");
            this.helpProvider1.SetHelpNavigator(this.button3, System.Windows.Forms.HelpNavigator.KeywordIndex);
            this.button3.Image = ((System.Drawing.Image)(resources.GetObject("button3.Image")));
            this.button3.ImageAlign = System.Drawing.ContentAlignment.TopCenter;
            this.button3.Location = new System.Drawing.Point(0, 538);
            this.button3.Margin = new System.Windows.Forms.Padding(0, 0, 3, 0);
            this.button3.Name = "button3";
            this.helpProvider1.SetShowHelp(this.button3, true);
            this.button3.Size = new System.Drawing.Size(967, 15);
            this.button3.TabIndex = 4;
            this.button3.UseVisualStyleBackColor = true;
            this.button3.Click += new System.EventHandler(this.button3_Click);
            // 
            // panel1
            // 
            this.panel1.BackColor = System.Drawing.SystemColors.Window;
            this.panel1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panel1.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.helpProvider1.SetHelpKeyword(this.panel1, "Timing Window");
            this.helpProvider1.SetHelpNavigator(this.panel1, System.Windows.Forms.HelpNavigator.KeywordIndex);
            this.panel1.Location = new System.Drawing.Point(0, 382);
            this.panel1.Margin = new System.Windows.Forms.Padding(3, 0, 3, 3);
            this.panel1.Name = "panel1";
            this.helpProvider1.SetShowHelp(this.panel1, true);
            this.panel1.Size = new System.Drawing.Size(967, 156);
            this.panel1.TabIndex = 5;
            this.panel1.Paint += new System.Windows.Forms.PaintEventHandler(this.panel1_Paint);
            this.panel1.Resize += new System.EventHandler(this.panel1_Resize);
            // 
            // panel3
            // 
            this.panel3.BackColor = System.Drawing.SystemColors.Window;
            this.panel3.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panel3.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.helpProvider1.SetHelpKeyword(this.panel3, "Log Panel");
            this.helpProvider1.SetHelpNavigator(this.panel3, System.Windows.Forms.HelpNavigator.KeywordIndex);
            this.panel3.Location = new System.Drawing.Point(0, 553);
            this.panel3.Margin = new System.Windows.Forms.Padding(3, 0, 3, 3);
            this.panel3.Name = "panel3";
            this.helpProvider1.SetShowHelp(this.panel3, true);
            this.panel3.Size = new System.Drawing.Size(967, 24);
            this.panel3.TabIndex = 5;
            this.panel3.Click += new System.EventHandler(this.panel3_Click);
            // 
            // button1
            // 
            this.button1.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.button1.Font = new System.Drawing.Font("Microsoft Sans Serif", 6F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.helpProvider1.SetHelpKeyword(this.button1, "Timing Display");
            this.helpProvider1.SetHelpNavigator(this.button1, System.Windows.Forms.HelpNavigator.KeywordIndex);
            this.helpProvider1.SetHelpString(this.button1, "");
            this.button1.Image = ((System.Drawing.Image)(resources.GetObject("button1.Image")));
            this.button1.ImageAlign = System.Drawing.ContentAlignment.BottomCenter;
            this.button1.Location = new System.Drawing.Point(0, 367);
            this.button1.Margin = new System.Windows.Forms.Padding(0, 0, 3, 0);
            this.button1.Name = "button1";
            this.helpProvider1.SetShowHelp(this.button1, true);
            this.button1.Size = new System.Drawing.Size(967, 15);
            this.button1.TabIndex = 4;
            this.button1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.button1.UseVisualStyleBackColor = true;
            this.button1.Click += new System.EventHandler(this.button1_Click);
            // 
            // openFileDialog1
            // 
            this.openFileDialog1.DefaultExt = "dat";
            this.openFileDialog1.Filter = "RBC files|*.dat;*.rbc|Backup Files|*.bak|All files|*.*";
            this.openFileDialog1.RestoreDirectory = true;
            this.openFileDialog1.Title = "Import";
            // 
            // saveFileDialog1
            // 
            this.saveFileDialog1.Filter = "RBC files|*.rbc|All files|*.*";
            this.saveFileDialog1.RestoreDirectory = true;
            // 
            // helpProvider1
            // 
            this.helpProvider1.HelpNamespace = ".\\RBC Manual.chm";
            // 
            // contextMenuStrip1
            // 
            this.helpProvider1.SetHelpKeyword(this.contextMenuStrip1, "Pattern");
            this.helpProvider1.SetHelpNavigator(this.contextMenuStrip1, System.Windows.Forms.HelpNavigator.KeywordIndex);
            this.contextMenuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripMenuItem1,
            this.toolStripMenuItem2,
            this.toolStripMenuItem3,
            this.toolStripMenuItem4,
            this.toolStripMenuItem5,
            this.toolStripMenuItem6,
            this.toolStripMenuItem7,
            this.toolStripMenuItem8,
            this.toolStripMenuItem9});
            this.contextMenuStrip1.Name = "contextMenuStrip1";
            this.helpProvider1.SetShowHelp(this.contextMenuStrip1, true);
            this.contextMenuStrip1.ShowImageMargin = false;
            this.contextMenuStrip1.Size = new System.Drawing.Size(125, 202);
            this.contextMenuStrip1.ItemClicked += new System.Windows.Forms.ToolStripItemClickedEventHandler(this.contextMenuStrip1_ItemClicked);
            // 
            // toolStripMenuItem1
            // 
            this.toolStripMenuItem1.Name = "toolStripMenuItem1";
            this.toolStripMenuItem1.Size = new System.Drawing.Size(124, 22);
            this.toolStripMenuItem1.Text = "Free Running";
            // 
            // toolStripMenuItem2
            // 
            this.toolStripMenuItem2.Name = "toolStripMenuItem2";
            this.toolStripMenuItem2.Size = new System.Drawing.Size(124, 22);
            this.toolStripMenuItem2.Text = "Pattern 1";
            // 
            // toolStripMenuItem3
            // 
            this.toolStripMenuItem3.Name = "toolStripMenuItem3";
            this.toolStripMenuItem3.Size = new System.Drawing.Size(124, 22);
            this.toolStripMenuItem3.Text = "Pattern 2";
            // 
            // toolStripMenuItem4
            // 
            this.toolStripMenuItem4.Name = "toolStripMenuItem4";
            this.toolStripMenuItem4.Size = new System.Drawing.Size(124, 22);
            this.toolStripMenuItem4.Text = "Pattern 3";
            // 
            // toolStripMenuItem5
            // 
            this.toolStripMenuItem5.Name = "toolStripMenuItem5";
            this.toolStripMenuItem5.Size = new System.Drawing.Size(124, 22);
            this.toolStripMenuItem5.Text = "Pattern 4";
            // 
            // toolStripMenuItem6
            // 
            this.toolStripMenuItem6.Name = "toolStripMenuItem6";
            this.toolStripMenuItem6.Size = new System.Drawing.Size(124, 22);
            this.toolStripMenuItem6.Text = "Pattern 5";
            // 
            // toolStripMenuItem7
            // 
            this.toolStripMenuItem7.Name = "toolStripMenuItem7";
            this.toolStripMenuItem7.Size = new System.Drawing.Size(124, 22);
            this.toolStripMenuItem7.Text = "Pattern 6";
            // 
            // toolStripMenuItem8
            // 
            this.toolStripMenuItem8.Name = "toolStripMenuItem8";
            this.toolStripMenuItem8.Size = new System.Drawing.Size(124, 22);
            this.toolStripMenuItem8.Text = "Pattern 7";
            // 
            // toolStripMenuItem9
            // 
            this.toolStripMenuItem9.Name = "toolStripMenuItem9";
            this.toolStripMenuItem9.Size = new System.Drawing.Size(124, 22);
            this.toolStripMenuItem9.Text = "Pattern 8";
            // 
            // OBLENOR
            // 
            this.AllowDrop = true;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.Control;
            this.ClientSize = new System.Drawing.Size(967, 616);
            this.Controls.Add(this.splitContainer1);
            this.Controls.Add(this.button1);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.button3);
            this.Controls.Add(this.panel3);
            this.Controls.Add(this.buttonPanel);
            this.Controls.Add(this.menuStrip1);
            this.helpProvider1.SetHelpNavigator(this, System.Windows.Forms.HelpNavigator.TableOfContents);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.KeyPreview = true;
            this.MainMenuStrip = this.menuStrip1;
            this.MinimumSize = new System.Drawing.Size(800, 600);
            this.Name = "OBLENOR";
            this.helpProvider1.SetShowHelp(this, true);
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Ring Barrier Controller";
            this.Load += new System.EventHandler(this.OBLENOR_Load);
            this.DragLeave += new System.EventHandler(this.OBLENOR_DragLeave);
            this.Shown += new System.EventHandler(this.OBLENOR_Shown);
            this.DragDrop += new System.Windows.Forms.DragEventHandler(this.OBLENOR_DragDrop);
            this.DragEnter += new System.Windows.Forms.DragEventHandler(this.OBLENOR_DragEnter);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.OBLENOR_FormClosing);
            this.Resize += new System.EventHandler(this.OBLENOR_Resize);
            this.buttonPanel.ResumeLayout(false);
            this.buttonPanel.PerformLayout();
            this.menuStrip1.ResumeLayout(false);
            this.menuStrip1.PerformLayout();
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel2.ResumeLayout(false);
            this.splitContainer1.ResumeLayout(false);
            this.contextMenuStrip1.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Panel buttonPanel;
        private System.Windows.Forms.Button previewButton;
        private System.Windows.Forms.Label lbl_fileName;
        private System.Windows.Forms.Button okButton;
        private System.Windows.Forms.Button cancelButton;
        private System.Windows.Forms.MenuStrip menuStrip1;
        private System.Windows.Forms.ToolStripMenuItem fileToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem newFileToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem openFileToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem importTSPParametersToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem revertToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem saveAstoolStripMenuItem;
        internal System.Windows.Forms.ToolStripMenuItem printSelectedToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem printToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem printPreviewToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ToolStripMenuItem exitToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem viewMenuItem;
        private System.Windows.Forms.ToolStripMenuItem basicViewToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem viewTreeviewMenuItem;
        private System.Windows.Forms.ToolStripMenuItem viewMessagesMenuItem;
        private System.Windows.Forms.ToolStripMenuItem saveSettingsToolStripMenuItem1;
        private System.Windows.Forms.ToolStripMenuItem loadSettingsToolStripMenuItem1;
        private System.Windows.Forms.ToolStripMenuItem helpToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem helpToolStripMenuItem1;
        private System.Windows.Forms.ToolStripMenuItem aboutToolStripMenuItem1;
        private System.Windows.Forms.ToolStripComboBox toolStripComboBox1;
        private System.Windows.Forms.ToolStripComboBox toolStripComboBox2;
        private System.Windows.Forms.ToolStripMenuItem frequencyToolStripMenuItem;
        private System.Windows.Forms.ToolStripTextBox toolStripTextBox1;
        private System.Windows.Forms.ToolStripMenuItem notesToolStripMenuItem;
        private System.Windows.Forms.SplitContainer splitContainer1;
        private System.Windows.Forms.PropertyGrid propertyGrid1;
        private System.Windows.Forms.Button button4;
        private System.Windows.Forms.PropertyGrid propertyGrid2;
        private System.Windows.Forms.Button button2;
        private System.Windows.Forms.TreeView treeView1;
        private System.Windows.Forms.VScrollBar vScrollBar;
        private System.Windows.Forms.Panel panel2;
        private System.Windows.Forms.Button button3;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Panel panel3;
        private System.Windows.Forms.Button button1;
        private System.Windows.Forms.OpenFileDialog openFileDialog1;
        private System.Windows.Forms.SaveFileDialog saveFileDialog1;
        internal System.Windows.Forms.HelpProvider helpProvider1;
        private System.Windows.Forms.ContextMenuStrip contextMenuStrip1;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem1;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem2;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem3;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem4;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem5;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem6;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem7;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem8;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem9;
    }
}
