#!/usr/bin/python3
"""Stand-in for the vendor's FTP server, on Debian's python3-pyftpdlib (run it with /usr/bin/python3).

It serves the folder root/ beside this script, which holds the server's tree: the info file
web/file_download/Velrazo Doc/_velrazo_extra_info.txt (its [NGPROG] section names this machine's servers,
localhost) and the firmware zips of web/file_download/Firmware Update/, "<type> (<version>).zip", each holding an
image whose first line is "VERSION <version>". User FTP_USER, password FTP_PASSWORD, port 21 unless another is
given. The code's host name, files.example, reaches it through the line "127.0.0.1 files.example" in /etc/hosts.
"""
import os
import sys

from pyftpdlib.authorizers import DummyAuthorizer
from pyftpdlib.handlers import FTPHandler
from pyftpdlib.servers import FTPServer

root = os.path.join(os.path.dirname(os.path.abspath(__file__)), "root")
authorizer = DummyAuthorizer()
authorizer.add_user("FTP_USER", "FTP_PASSWORD", root, perm="elr")
FTPHandler.authorizer = authorizer
FTPServer(("127.0.0.1", int(sys.argv[1]) if len(sys.argv) > 1 else 21), FTPHandler).serve_forever()
