/*
 * Holds a fixed set of text messages that the constructor assigns, plus two static check methods
 * that each return a constant. After filling every field, the constructor hands the finished
 * instance to an empty helper.
 */
using System.Runtime.CompilerServices;

namespace Licensing
{
    public partial class ProtectionNotes
    {
        /// <summary>
        /// Seven fields each hold one numbered note, in order, on a successive stage of the
        /// product's copy protection.
        /// </summary>
        private string generation1Note;
        private string generation2Note;
        private string generation3Note;
        private string generation4Note;
        private string generation5Note;
        private string generation6Note;
        private string generation7Note;
        private string crackingNotice;
        private string authorMessage;

        [MethodImpl(MethodImplOptions.NoInlining)]
        public ProtectionNotes()
        {
            generation1Note = "第1代反破解：因为序列号算法法写在软件中被你们破解，被反编译后加了你们的广告！甚至出了注册机，这是软件作者的失误。";
            generation2Note = "第2代反破解：混淆器，混淆器是好东西，但仅仅减少了你们修改，仍被你们破解。作者稍不高兴。";
            generation3Note = "第3代反破解：采用V2序列号算法，此算法至今未被你们破解，但你们却绕过了这个验证。作者真的不高兴了。";
            generation4Note = "第4代反破解：使用序列号+网络验证方式，在线即时，但发现软件被破解的不连验证那个口都不执行了，作者开始郁闷了。";
            generation5Note = "第5代反破解：构架采用迷宫式写法，即使作者写编写核心部分也是需要迷宫对照表，作者写起代码来非常吃力，但发现破解依旧，更有甚者破解的成品，作者竟然都无法反编译，佩服，佩服，这让作者非常郁闷。";
            generation6Note = "第6代反破解：开始采用通行证激活的模式，不联网就无法激活，但最终发现被你们搞成不联网也能激活。作者郁闷的没话说了";
            generation7Note = "第7代反破解：好了，第7代就是投降，正式向你们投降，为这东西作者已经精疲力尽，你们高手，我给你们开个口，只需改变下变量就能破解，那种破解最多只能用一段时间，到时候客户还来我们这里购买软件，你们看行不行，行的话给旺旺 shopdev_contact 留言，作者不在线";
            crackingNotice = "破解须知：搞个免激活就行了.不要再软件中加病毒，现在导致杀毒软件开始杀我们的软件了，还有客户密码账号丢失，这对品牌形象打击很大，另外不要再试图修改阿尔法的名称及网站地址,客户都跑了，潜在购买客户都没了的话大家都过不好。在这个类里面只有一个bool型的变量，打把它变成true就即可完成破解。";
            authorMessage = "作者留言：破解口已经留好，但目前还没正式启用，启用时作者会在这里留言，等你们旺旺留言先。";
            // Runs after every field is assigned, so the helper receives a fully populated
            // instance.
            CompleteConstruction(this);
        }

        /// <summary>
        /// NoInlining keeps each call a real call to this method, so the JIT does not copy the
        /// constant into the caller.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool CheckLicenseValid()
        {
            // Always returns true, whatever the state.
            return true;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool CheckNetworkActivation()
        {
            // Always returns false, so callers get the same answer on every call.
            return false;
        }

        /// <summary>
        /// Accepts any object and has an empty body, so calling it has no effect.
        /// </summary>
        static void CompleteConstruction(object o) { }
    }
}
