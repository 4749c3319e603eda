create table Sys_Parm (Type text, Code text, Name text, Sort integer, Remark text);
create table SysCode (Type text, Name text, Tag text, Sort integer);
