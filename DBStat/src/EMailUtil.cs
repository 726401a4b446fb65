using System.Net;
using System.Net.Mail;

namespace DBStat
{
    public class EMailUtil
    {
        /// <summary>
        /// Sends one mail from the configured address to itself through the configured SMTP server,
        /// port 25.
        /// </summary>
        public void LowGoldNotify(string charName)
        {
            var settings = MyApp.Default;
            using (var client = new SmtpClient(settings.smtpAddress, 25))
            {
                client.Credentials = new NetworkCredential(settings.emailAddress, settings.emailPwd);
                client.Send(settings.emailAddress, settings.emailAddress,
                    settings.machineName + " " + charName + " 金币不足",
                    settings.machineName + " 上的角色 " + charName + " 仓库金币不足 1000。");
            }
        }
    }
}
