// Stand-in for the platform's advisor-certification service (116140 submit, 116143 read): keeps each user's last
// submission (UserCertificationResult keys) in memory, waiting for audit. Not the real server.
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Nodes;

namespace PrivovexServer
{
    public partial class ApiServer
    {
        /// <summary>
        /// 各用户的投顾认证（UserCertificationResult 的键），每人一条；isaudit 为 0 时待审核
        /// </summary>
        public List<JsonObject> Certifications { get; } = new List<JsonObject>();

        private void RegisterCertificationCommands()
        {
            On(116140, (q, s) =>
            {
                if (Str(q, "realname").Trim() == "" || Str(q, "idcard").Trim() == "" || Str(q, "certificateno").Trim() == "")
                {
                    return Details(-1, "真实姓名、身份证号和资格证号不能为空。");
                }
                var certification = q.DeepClone().AsObject();
                certification["userid"] = s.User.Id;
                certification["flag"] = 1;
                certification["isaudit"] = 0;
                certification["auditflag"] = 0;
                certification["auditremark"] = "";
                Certifications.RemoveAll(c => Int(c, "userid") == s.User.Id);
                Certifications.Add(certification);
                return Details(1, "已提交，等待审核。", certification.DeepClone());
            });

            On(116143, (q, s) => Details(1, "", Certifications.Where(c => Int(c, "userid") == Int(q, "userid")).Select(c => c.DeepClone()).ToArray()));
        }
    }
}
